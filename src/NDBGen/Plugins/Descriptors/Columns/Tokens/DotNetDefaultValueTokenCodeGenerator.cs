/*
 * Adds AutoSync = AutoSync.OnInsert to the Column attribute of a column that has a default value
 * token, so LINQ to SQL reads back the value the database supplies on insert.
 */
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins.DataAccess;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    [ColumnTokenCodeSnippetGenerator(typeof(DefaultValueTokenDescriptor))]
    public sealed class DotNetDefaultValueTokenCodeGenerator : DotNetColumnTokenCodeGeneratorBase<DefaultValueTokenDescriptor>
    {
        protected override object[] GenerateColumnAttributeProperties()
        {
            return new[] { ColumnMetadataHelper.ColumnAttribute.AutoSync.OnInsert };
        }
    }
}
