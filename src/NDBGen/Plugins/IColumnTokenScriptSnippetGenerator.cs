/*
 * A column token snippet generator bound to a column token descriptor that writes its SQL to an
 * indented writer.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins
{
    public interface IColumnTokenScriptSnippetGenerator : IColumnTokenSnippetGenerator, IGenerator<IColumnTokenDescriptor>
    {
        void WriteSql(IIndentedTextWriter writer);
    }
}
