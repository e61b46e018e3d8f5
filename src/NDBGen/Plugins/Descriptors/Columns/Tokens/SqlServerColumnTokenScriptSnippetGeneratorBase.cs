/*
 * Token generator base that keeps the general column-token descriptor type, so its cast always
 * succeeds.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
	public abstract class SqlServerColumnTokenScriptSnippetGeneratorBase : SqlServerColumnTokenScriptGeneratorBase<IColumnTokenDescriptor>
	{
	}
}
