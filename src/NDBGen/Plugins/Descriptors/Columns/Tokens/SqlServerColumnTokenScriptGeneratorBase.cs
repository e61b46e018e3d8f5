/*
 * Adapts typed column-token generators to the non-generic token interface. The interface WriteSql
 * forwards to the subclass WriteSql.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
	public abstract class SqlServerColumnTokenScriptGeneratorBase<T> : SqlServerScriptSnippetGeneratorBase<T>, IColumnTokenScriptSnippetGenerator
		where T : IColumnTokenDescriptor
	{
		protected abstract void WriteSql(IIndentedTextWriter writer);

		void IColumnTokenScriptSnippetGenerator.WriteSql(IIndentedTextWriter writer)
		{
			this.WriteSql(writer);
		}

		void IGenerator<IColumnTokenDescriptor>.Init(IPluginData pluginData, IColumnTokenDescriptor descriptor)
		{
			// A descriptor that is not a T fails this cast with an InvalidCastException.
			base.Init(pluginData, (T)descriptor);
		}
	}
}
