/*
 * Runs the SqlServer schema generator for create and obliterate scripts and checks that both
 * parse. It checks the column and constraint text and the table order: tables are created in one
 * order and dropped in the reverse. A reference to a table the schema lacks must throw.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace NDBGen.Tests
{
    public class SchemaScriptTests
    {
        private const string Output = @"<schema><database projectRoot=""ROOT""><files>
            <add generator=""SqlServer"" schemaOutputType=""Create"" path=""create.sql"" />
            <add generator=""SqlServer"" schemaOutputType=""Obliterate"" path=""drop.sql"" />
            </files></database></schema>";

        [Fact]
        public void WritesCreateAndDropScriptsThatParse()
        {
            using (var workspace = new Workspace())
            {
                Assert.Equal(0, workspace.Run(Output));
                var create = workspace.Read("create.sql");
                var drop = workspace.Read("drop.sql");

                Workspace.AssertSqlParses(create);
                Workspace.AssertSqlParses(drop);
                // Each schema is created once, however many tables it holds.
                Assert.Single(Regex.Matches(create, @"create schema \[sales\]"));
                Assert.Contains("[id] int not null identity(1,1),", create);
                Assert.Contains("[name] nvarchar(100) null,", create);
                Assert.Contains("[is_active] bit not null constraint [DF__users_is_active] default (1),", create);
                Assert.Contains("references [dbo].[roles] ([id])", create);
                // Composite key columns are listed one per line, each after the first with a
                // leading comma.
                Assert.Contains("[order_id]\n\t\t,[line_no]\n", create.Replace("\r\n", "\n"));
                // dbo.users is created before sales.orders, and the drop script reverses that
                // order.
                Assert.True(create.IndexOf("create table [dbo].[users]") < create.IndexOf("create table [sales].[orders]"));
                Assert.True(drop.IndexOf("drop table [sales].[orders]") < drop.IndexOf("drop table [dbo].[users]"));
            }
        }

        [Fact]
        public void RefusesReferencesThatCanNeverBeCreated()
        {
            using (var workspace = new Workspace())
            {
                // users references dbo.roles, which is not defined. The data files are emptied so
                // that only the schema error can arise.
                workspace.Write("schema.txt", "dbo\n\tusers\n\t\tid|int|*+\n\t\trole_id|int|>dbo.roles.id\n");
                workspace.Write("base.txt", "");
                workspace.Write("sample.txt", "");

                var error = Assert.Throws<Exception>(() => workspace.Run(Output));
                // The message names the table and the table it references.
                Assert.Contains("dbo.users (dbo.roles)", error.Message);
            }
        }
    }
}
