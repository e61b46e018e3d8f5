/*
 * Runs the SqlServer data-script generator for the Base and Sample groups and checks the T-SQL it
 * writes. Each table's data becomes a stored procedure that is created once and altered on every
 * run, plus one exec call per entry. Lookups, GUIDs, empty cells, decimal types and composite keys
 * are checked, and data the schema cannot take must throw.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace NDBGen.Tests
{
    public class DataScriptTests
    {
        /// <summary>
        /// Each data group is written to its own script, and the group name goes into procedure
        /// names, as in define_Base_role.
        /// </summary>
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
                // Creating a stub through exec and then altering it lets the script run again
                // where the procedure already exists.
                Assert.Contains("exec('create procedure [dbo].[define_Base_role] as return 0')", baseScript);
                Assert.Contains("alter procedure [dbo].[define_Base_role]", baseScript);
                Assert.Contains("if not exists (select * from [dbo].[roles] where [code] = @code)", baseScript);
                Assert.Contains("exec [dbo].[define_Base_role] @code='guest',@name=null;", baseScript);
                Assert.Contains("if not exists (select * from [dbo].[permissions] where [name] = @name)", baseScript);
                // A (*) column takes no value. Its procedure inserts one row for each permission
                // not yet linked to the role, so the call passes only the role's code.
                Assert.Contains("where [id] not in (select [permission_id] from [dbo].[role_permissions] where [role_id] = @role_id_lookup);", baseScript);
                Assert.Contains("exec [dbo].[define_Base_role_permission_each_permission_id] @role_id_code='admin';", baseScript);

                // A lookup parameter carries the referenced row's code, and the procedure resolves
                // it to the id before use.
                Assert.Contains("select top 1 @role_id_lookup = [id] from [dbo].[roles] where [code] = @role_id_code;", sample);
                // A GUID given as the text 'alice' is expected as the GUID built from the MD5 of
                // its UTF-8 bytes, so the same text always yields the same id.
                var aliceId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes("alice")));
                Assert.Contains(string.Format("convert(uniqueidentifier, '{0}');", aliceId), sample);
                // Each entry passes its GUID through a numbered variable declared earlier, so the
                // number is matched by pattern.
                Assert.Matches(@"@login='alice',@external_id=@external_id_\d+,@role_id_code='admin',@is_active=1;", sample);
                Assert.Matches(@"@login='bob',@external_id=@external_id_\d+,@role_id_code='admin',@is_active=0;", sample);
            }
        }

        [Fact]
        public void WritesAnEmptyValueAsNullOnlyForNullableColumns()
        {
            using (var workspace = new Workspace())
            {
                // Two definitions of one table with the key column swapped. Neither empty cell
                // becomes null: the text column gets '' and the int column gets 0, and O'Brien
                // shows the quote doubled.
                workspace.Write("base.txt", "#dbo.order_statuses\n|value*|name\n3|\n#dbo.order_statuses\n|name*|value\nO'Brien|\n");
                workspace.Write("sample.txt", "");

                Assert.Equal(0, workspace.Run(Output));
                var script = workspace.Read("base.sql");
                Assert.Contains("@value=3,@name='';", script);
                Assert.Contains("@name='O''Brien',@value=0;", script);
            }
        }

        [Fact]
        public void PassesDecimalScalesCompositeKeysAndGuidValuesAsTheTablesTakeThem()
        {
            using (var workspace = new Workspace())
            {
                workspace.Write("schema.txt", "dbo\n\ttags\n\t\tid|uniqueidentifier|*\n\t\tlabel|nvarchar,30\n\titems\n\t\tid|int|*+\n\t\tname|nvarchar,30\n\t\ttag_id|uniqueidentifier|>dbo.tags.id?\n\t\tprice|decimal,9,2\n"
                    + "\tslots\n\t\titem_id|int|*>dbo.items.id\n\t\tpos|smallint|*\n\t\tlabel|nvarchar,20\n");
                // cup's empty tag cell becomes null because tag_id is nullable. box uses (*), so
                // it gets a per-tag procedure and passes no tag.
                workspace.Write("base.txt", "#dbo.tags\n|id|label*\n\t#label|red\n\t^|blue\n#dbo.items\n|name*|tag_id=dbo.tags.id(label)|price\npen|red|1.25\ncup||3.5\n"
                    + "#dbo.items\n|name*|price|tag_id=dbo.tags.id(*)\nbox|2\n#dbo.slots\n|item_id*=dbo.items.id(name)|pos|label\npen|2|second\n");
                workspace.Write("sample.txt", "");

                Assert.Equal(0, workspace.Run(Output));
                var script = workspace.Read("base.sql");
                Workspace.AssertSqlParses(script);
                // A decimal column's parameter keeps the table's precision and scale.
                Assert.Contains("@price decimal(9,2)", script);

                // The slots update finds its row by the looked-up item id and sets label from its
                // parameter.
                Assert.Matches(@"set\s+\[label\] = @label\s+where \[item_id\] = @item_id_lookup;", script);
                Assert.Contains("exec [dbo].[define_Base_slot] @item_id_name='pen',@pos=2,@label='second';", script);

                var redId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes("red")));
                // red's GUID appears in exactly two convert calls and no other convert is written,
                // so the items entries pass tag labels as text.
                Assert.Equal(2, Regex.Matches(script, Regex.Escape(string.Format("convert(uniqueidentifier, '{0}');", redId))).Count);
                Assert.Equal(2, Regex.Matches(script, @"convert\(").Count);
                Assert.Contains("@name='pen',@tag_id_label='red',@price=1.25;", script);
                Assert.Contains("@name='cup',@tag_id_label=null,@price=3.5;", script);
                Assert.Contains("exec [dbo].[define_Base_item_each_tag_id] @name='box',@price=2;", script);
            }
        }

        [Fact]
        public void RefusesDataThatTheSchemaCannotTake()
        {
            using (var workspace = new Workspace())
            {
                workspace.Write("sample.txt", "#dbo.ghosts\n|name*\nboo\n");
                // Data naming a table the schema lacks throws InvalidDataException naming both the
                // table and the group.
                Assert.Contains("'dbo.ghosts' was defined in the data group 'Sample'", Assert.Throws<InvalidDataException>(() => workspace.Run(Output)).Message);

                workspace.Write("sample.txt", "#dbo.users\n|login*\ncarol\n");
                // Leaving out required columns throws InvalidOperationException that lists them.
                Assert.Contains("The missing columns are 'external_id','role_id'", Assert.Throws<InvalidOperationException>(() => workspace.Run(Output)).Message);

                workspace.Write("sample.txt", "#dbo.order_statuses\n|name|value\nLost|9\n");
                Assert.Contains("must have an auto-generated ID", Assert.Throws<Exception>(() => workspace.Run(Output)).InnerException.Message);
            }
        }
    }
}
