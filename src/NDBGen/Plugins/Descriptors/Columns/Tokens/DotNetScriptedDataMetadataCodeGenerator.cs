/*
 * Adds [LookupKeyMember] to a column when the scripted data parsed from input holds a column with
 * the same name, flagged IsLookupKey, in a table whose TableKey equals this descriptor's table
 * key.
 */
using System.Linq;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins.DataAccess;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Represents a .NET code generation provider for an <see cref="ScriptedDataMetadataDescriptor"/>
    /// </summary>
    [ColumnTokenCodeSnippetGenerator(typeof(ScriptedDataMetadataDescriptor))]
    public sealed class DotNetScriptedDataMetadataCodeGenerator : DotNetColumnTokenCodeGeneratorBase<ScriptedDataMetadataDescriptor>
    {
        protected override object[] GenerateCustomAttributes()
        {
            // The search covers every data group and every table in each group; one match is
            // enough, and further matches still give a single attribute.
            var lookup = from dataGroup in ParsedInput.ScriptedData
                         from table in dataGroup
                         from column in table.Columns
                         let c = new { table, column }
                         where
                          c.table.TableKey == this.Descriptor.Table.Key &&
                          c.column.IsLookupKey &&
                          c.column.Name == this.Descriptor.Column.Name
                         select c.column;

            if (lookup.Any()) return new[] { ColumnMetadataHelper.CustomAttributes.LookupKeyMember };

            return ColumnMetadataHelper.NoCustomAttributes;
        }

        public override string ToString()
        {
            return null;
        }
    }
}
