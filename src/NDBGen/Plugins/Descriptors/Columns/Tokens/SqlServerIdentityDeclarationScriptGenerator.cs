/*
 * Writes the identity clause for a column, with generation index 2.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
	[ColumnTokenScriptSnippetGenerator(typeof(IdentityDeclarationTokenDescriptor))]
	public sealed class SqlServerIdentityDeclarationScriptGenerator : SqlServerColumnTokenScriptGeneratorBase<IdentityDeclarationTokenDescriptor>, IOrderedMetadata
	{
		private const string SQL_FORMAT = "identity({0},{1})";

		protected override void WriteSql(IIndentedTextWriter writer)
		{
			// Seed and increment each default to 1 when unset, so a seed of 100 with no increment
			// writes identity(100,1).
			writer.Write(SQL_FORMAT, this.Descriptor.Seed ?? 1, this.Descriptor.Increment ?? 1);
		}

		int IOrderedMetadata.GenerationIndex
		{
			get { return 2; }
		}
	}
}
