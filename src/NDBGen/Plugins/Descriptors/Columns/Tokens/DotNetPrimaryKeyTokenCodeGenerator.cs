/*
 * Marks a column that carries a primary-key token by adding IsPrimaryKey set to true to its column
 * attribute properties.
 */
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins.DataAccess;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens {
    [ColumnTokenCodeSnippetGenerator(typeof(NDBGen.Descriptors.Columns.Tokens.PrimaryKeyTokenDescriptor))]
    public sealed class DotNetPrimaryKeyTokenCodeGenerator : DotNetColumnTokenCodeGeneratorBase<NDBGen.Descriptors.Columns.Tokens.PrimaryKeyTokenDescriptor> {
		/// <summary>
		/// Only the column attribute properties are overridden here; custom attributes come from
		/// the base class.
		/// </summary>
		protected override object[] GenerateColumnAttributeProperties() {
			return new object[]{ ColumnMetadataHelper.ColumnAttribute.IsPrimaryKey.True };
		}
	}
}
