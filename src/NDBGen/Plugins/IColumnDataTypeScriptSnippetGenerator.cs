/*
 * A generator bound to a column data type descriptor that writes its SQL fragment to an indented
 * writer.
 */
using NDBGen.Descriptors.Columns.DataTypes;

namespace NDBGen.Plugins
{
    public interface IColumnDataTypeScriptSnippetGenerator : IGenerator<IColumnDataTypeDescriptor>
    {
        void WriteSql(IIndentedTextWriter writer);
    }
}
