/*
 * Checks the parsers directly: tables, columns and tokens from the schema parser, and columns and
 * entries from the data-definition parser. It also checks the naming helpers and a run's exit code
 * when the generator is missing.
 */
using System;
using System.IO;
using System.Linq;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Descriptors.Tables.Tokens;
using Xunit;

namespace NDBGen.Tests
{
    public class InputTests
    {
        public InputTests()
        {
            // Table.Parse looks up token descriptors in PluginLibraries.Catalog, so the catalog
            // must be filled before any schema is parsed.
            PluginLibraries.Init();
        }

        [Fact]
        public void StopsOnAGeneratorThatDoesNotExist()
        {
            using (var workspace = new Workspace())
            {
                var error = new StringWriter();
                // A missing generator returns 1 and writes its message to the given writer instead
                // of throwing.
                Assert.Equal(1, workspace.Run(@"<schema><dataAccess><add generator=""Nope"" projectRoot=""ROOT"" /></dataAccess></schema>", error));
                Assert.Contains("Could not find an implementation of IDataAccessCodeGenerator named Nope", error.ToString());
            }
        }

        [Fact]
        public void ReadsTablesColumnsAndTheirTokens()
        {
            // Four-space indents work like tabs. In the code column, '=N'x'?' gives a default of
            // N'x' and nullable; in big, '+!100,5' gives an identity with seed 100 and increment
            // 5.
            var tables = Parser.ParseTables("dbo\n    order_items|~\n        id|int|*+\n        code|varchar,10|=N'x'?\n        big|bigint|+!100,5\n        guid_id|uniqueidentifier|+\n        price|decimal,9,2\n");

            var table = tables.Single();
            Assert.Equal(new TableKey("dbo", "order_items"), table.Key);
            Assert.Equal("OrderItem", table.TypeName);
            Assert.IsType<DataContractTokenDescriptor>(table.Descriptors.Single());

            var id = table.Columns[0];
            Assert.True(id.HasPrimaryKey);
            // A bare + leaves the seed null. The key column also carries an inactive nullable
            // descriptor and one scripted-data metadata descriptor.
            Assert.Null(id.Descriptors.OfType<IdentityDeclarationTokenDescriptor>().Single().Seed);
            Assert.False(id.Descriptors.OfType<NullableTokenDescriptor>().Single().IsActive);
            Assert.Single(id.Descriptors.OfType<ScriptedDataMetadataDescriptor>());

            var code = table.Columns[1];
            Assert.Equal(10, code.Length);
            Assert.Equal("N'x'", code.Descriptors.OfType<DefaultValueTokenDescriptor>().Single().TokenValue);
            Assert.True(code.Descriptors.OfType<NullableTokenDescriptor>().Single().IsActive);

            var identity = table.Columns[2].Descriptors.OfType<IdentityDeclarationTokenDescriptor>().Single();
            Assert.Equal(100, identity.Seed);
            Assert.Equal(5, identity.Increment);
            // + on a uniqueidentifier column adds no identity.
            Assert.Empty(table.Columns[3].Descriptors.OfType<IdentityDeclarationTokenDescriptor>());
            Assert.Equal(2, table.Columns[4].Scale);
        }

        [Fact]
        public void RefusesAnUnknownDataType()
        {
            Assert.Throws<NotSupportedException>(() => Parser.ParseTables("dbo\n\tusers\n\t\tname|text2\n"));
        }

        [Fact]
        public void ReadsDataDefinitionsAndTheirColumns()
        {
            // The '-' line is passed over. role_id*=dbo.roles.id(code) is the lookup key, resolved
            // through roles.code, and (*) marks a column filled for every permission.
            var data = Parser.ParseScriptedData("/tmp/data.txt", "- a comment\n#dbo.role_permissions\n|note|role_id*=dbo.roles.id(code)|permission_id=dbo.permissions.id(*)\nfirst|admin\n#dbo.roles\n|code*\nadmin\n").ToArray();

            Assert.Equal(new[] { new TableKey("dbo", "role_permissions"), new TableKey("dbo", "roles") }, data.Select(d => d.TableKey));
            var columns = data[0].Columns;
            Assert.False(columns[0].IsLookupKey || columns[0].RequiresValueLookup || columns[0].TriggersBulkInsert);
            Assert.True(columns[1].IsLookupKey && columns[1].RequiresValueLookup);
            // The parameter name joins the column and the lookup column: role_id and code give
            // role_id_code.
            Assert.Equal("role_id_code", columns[1].ParameterName);
            Assert.Equal(new[] { "dbo", "roles", "id", "code" }, new[] { columns[1].ReferencedTableSchema, columns[1].ReferencedTableName, columns[1].ReferencedTableValueColumn, columns[1].ReferencedTableLookupColumn });
            Assert.True(columns[2].TriggersBulkInsert && !columns[2].RequiresValueLookup);
            // The entry holds only the two cells given, though three columns are declared.
            Assert.Equal(new[] { "first", "admin" }, data[0].Entries.Single().Values);
            Assert.True(data[1].Columns.Single().IsLookupKey);

            // A definition whose second line is not a | column line throws ArgumentException.
            Assert.Throws<ArgumentException>(() => Parser.ParseScriptedData("/tmp/data.txt", "#dbo.roles\nadmin\n"));
        }

        [Fact]
        public void NamesTypesAndMembersInPascalCase()
        {
            Assert.Equal("UserID", "user_id".ToPascalCase());
            // Only each part's first letter is raised and punctuation stays, so 'In progress!'
            // gives InProgress!.
            Assert.Equal("InProgress!", "In progress!".ToPascalCase());
            Assert.Equal("category", "categories".Depluralize());
            Assert.Equal("Status", "Statuses".Depluralize());
            // 'address' ends in ss, so Depluralize leaves it as it is.
            Assert.Equal("address", "address".Depluralize());
        }
    }
}
