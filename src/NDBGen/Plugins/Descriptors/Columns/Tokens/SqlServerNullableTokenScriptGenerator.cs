/*
 * Writes the column's nullability clause, with generation index 0.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
	[ColumnTokenScriptSnippetGenerator(typeof(NullableTokenDescriptor))]
	public sealed class SqlServerNullableTokenScriptGenerator : SqlServerColumnTokenScriptSnippetGeneratorBase, IOrderedMetadata
	{
		private const string SQL_PRESENT = "null";
		private const string SQL_NOT_PRESENT = "not null";

		protected override void WriteSql(IIndentedTextWriter writer)
		{
			// Only a null or empty token value gives not null. Any other text gives null, even a
			// value such as false.
			if (string.IsNullOrEmpty(this.Descriptor.TokenValue))
			{
				writer.Write(SQL_NOT_PRESENT);
			}
			else
			{
				writer.Write(SQL_PRESENT);
			}
		}

		int IOrderedMetadata.GenerationIndex
		{
			get { return 0; }
		}
	}
}
