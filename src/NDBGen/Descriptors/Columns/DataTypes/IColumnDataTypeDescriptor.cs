/*
 * A column descriptor for a data type that also reports whether the column's token descriptors
 * require a nullable modifier.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Descriptors.Columns.DataTypes
{
    public interface IColumnDataTypeDescriptor : IColumnDescriptor
    {
        bool RequiresNullableModifier(IColumnTokenDescriptor[] descriptors);
    }
}
