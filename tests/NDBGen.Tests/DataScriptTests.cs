using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace NDBGen.Tests
{
    public class DataScriptTests
    {
        private const string Output = @"<data generator=""SqlServer"" projectRoot=""ROOT""><files>
            <add group=""Base"" path=""base.sql"" />
            <add group=""Sample"" path=""sample.sql"" />
            </files></data>";

        [Fact]
        public void WritesReRunnableProceduresAndTheirCallsForEachGroup()
        {
            using (var workspace = new Workspace())
            {
                Assert.Equal(0, workspace.Run(Output));
                var baseScript = workspace.Read("base.sql");
                var sample = workspace.Read("sample.sql");

                Workspace.AssertSqlParses(baseScript);
                Workspace.AssertSqlParses(sample);
                Assert.Contains("exec('create procedure [dbo].[define_Base_role] as return 0')", baseScript);
                Assert.Contains("alter procedure [dbo].[define_Base_role]", baseScript);
                Assert.Contains("if not exists (select * from [dbo].[roles] where [code] = @code)", baseScript);
                Assert.Contains("exec [dbo].[define_Base_role] @code='guest',@name=null;", baseScript);
                Assert.Contains("if not exists (select * from [dbo].[permissions] where [name] = @name)", baseScript);
                Assert.Contains("where [id] not in (select [permission_id] from [dbo].[role_permissions] where [role_id] = @role_id_lookup);", baseScript);
                Assert.Contains("exec [dbo].[define_Base_role_permission_each_permission_id] @role_id_code='admin';", baseScript);

                Assert.Contains("select top 1 @role_id_lookup = [id] from [dbo].[roles] where [code] = @role_id_code;", sample);
                var aliceId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes("alice")));
                Assert.Contains(string.Format("convert(uniqueidentifier, '{0}');", aliceId), sample);
                Assert.Matches(@"@login='alice',@external_id=@external_id_\d+,@role_id_code='admin',@is_active=1;", sample);
                Assert.Matches(@"@login='bob',@external_id=@external_id_\d+,@role_id_code='admin',@is_active=0;", sample);
            }
        }

        [Fact]
        public void WritesAnEmptyValueAsNullOnlyForNullableColumns()
        {
            using (var workspace = new Workspace())
            {
                workspace.Write("base.txt", "#dbo.order_statuses\n|value*|name\n3|\n#dbo.order_statuses\n|name*|value\nO'Brien|\n");
                workspace.Write("sample.txt", "");

                Assert.Equal(0, workspace.Run(Output));
                var script = workspace.Read("base.sql");
                Assert.Contains("@value=3,@name='';", script);
                Assert.Contains("@name='O''Brien',@value=0;", script);
            }
        }

        [Fact]
        public void RefusesDataThatTheSchemaCannotTake()
        {
            using (var workspace = new Workspace())
            {
                workspace.Write("sample.txt", "#dbo.ghosts\n|name*\nboo\n");
                Assert.Contains("'dbo.ghosts' was defined in the data group 'Sample'", Assert.Throws<InvalidDataException>(() => workspace.Run(Output)).Message);

                workspace.Write("sample.txt", "#dbo.users\n|login*\ncarol\n");
                Assert.Contains("The missing columns are 'external_id','role_id'", Assert.Throws<InvalidOperationException>(() => workspace.Run(Output)).Message);

                workspace.Write("sample.txt", "#dbo.order_statuses\n|name|value\nLost|9\n");
                Assert.Contains("must have an auto-generated ID", Assert.Throws<Exception>(() => workspace.Run(Output)).InnerException.Message);
            }
        }
    }
}
