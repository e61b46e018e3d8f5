/*
 * A generator bound to a column data type descriptor that writes a property to an indented writer.
 */
using NDBGen.Descriptors.Columns.DataTypes;

namespace NDBGen.Plugins.DataAccess
{
    public interface IColumnDataTypeCodeSnippetGenerator : IGenerator<IColumnDataTypeDescriptor>
    {
        void WriteProperty(IIndentedTextWriter writer);
    }
}
