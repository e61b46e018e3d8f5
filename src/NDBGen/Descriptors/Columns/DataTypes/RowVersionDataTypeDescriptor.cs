using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Descriptors.Columns.DataTypes
{
    /// <summary>
    /// Describes a timestamp (row version) column, whose value is a byte array.
    /// </summary>
    [ColumnDataTypeDescriptor(DataType.Timestamp)]
    public sealed class RowVersionDataTypeDescriptor : ColumnDescriptorBase, IColumnDataTypeDescriptor
    {
        public bool RequiresNullableModifier(IColumnTokenDescriptor[] descriptors)
        {
            return false;
        }
    }
}
