/*
 * Writes a named default constraint. For table Orders, column Status and value 0 it writes
 * constraint [DF__Orders_Status] default (0). The token value is inserted unquoted.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
	[ColumnTokenScriptSnippetGenerator(typeof(DefaultValueTokenDescriptor))]
	public sealed class SqlServerDefaultValueTokenCodeGenerator : SqlServerColumnTokenScriptSnippetGeneratorBase, IOrderedMetadata
	{
		private const string SQL_FORMAT = "constraint [DF__{0}_{1}] default ({2})";

		protected override void WriteSql(IIndentedTextWriter writer)
		{
			writer.Write(SQL_FORMAT, this.Descriptor.Table.Name, this.Descriptor.Column.Name, this.Descriptor.TokenValue);
		}

		int IOrderedMetadata.GenerationIndex
		{
			// The generation indexes shown here are nullable 0, default 1, identity 2 and foreign
			// key 5.
			get { return 1; }
		}
	}
}
