using System.Linq;
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Descriptors.Columns.DataTypes
{
    /// <summary>
    /// Describes every data type but timestamp, which <see cref="RowVersionDataTypeDescriptor"/>
    /// describes.
    /// </summary>
    [ColumnDataTypeDescriptor(DataType.All & ~DataType.Timestamp)]
    public sealed class StandardDataTypeDescriptor : ColumnDescriptorBase, IColumnDataTypeDescriptor
    {
        /// <summary>
        /// A nullable column whose .NET type is a value type needs the "?" modifier.
        /// </summary>
        public bool RequiresNullableModifier(IColumnTokenDescriptor[] descriptors)
        {
            return descriptors.OfType<NullableTokenDescriptor>().Any(d => d.IsActive) && this.Column.DataType.Map().IsValueType;
        }
    }
}
