/*
 * Turns a column's nullable token into LINQ to SQL and validation attributes. A null or empty
 * token value marks the column as not nullable and gives CanBeNull = false plus [Required]; any
 * other value gives CanBeNull = true and no extra attribute.
 */
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins.DataAccess;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Represents a .NET code generation provider for a <see cref="NullableTokenDescriptor"/>.
    /// </summary>
    [ColumnTokenCodeSnippetGenerator(typeof(NullableTokenDescriptor))]
    public sealed class DotNetNullableTokenCodeGenerator : DotNetColumnTokenCodeGeneratorBase<NullableTokenDescriptor>
    {
        protected override object[] GenerateColumnAttributeProperties()
        {
            if (string.IsNullOrEmpty(this.Descriptor.TokenValue)) return new[] { ColumnMetadataHelper.ColumnAttribute.CanBeNull.False };
            return new[] { ColumnMetadataHelper.ColumnAttribute.CanBeNull.True };
        }

        protected override object[] GenerateCustomAttributes()
        {
            if (string.IsNullOrEmpty(this.Descriptor.TokenValue)) return new[] { ColumnMetadataHelper.CustomAttributes.Required };
            else return ColumnMetadataHelper.NoCustomAttributes;
        }
    }
}
