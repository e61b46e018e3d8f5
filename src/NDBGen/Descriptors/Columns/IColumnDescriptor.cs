/*
 * Describes one column of a table, with both supplied through Init.
 */
namespace NDBGen.Descriptors.Columns
{
    public interface IColumnDescriptor : IDescriptor
    {
        Table Table { get; }
        Column Column { get; }

        void Init(Table table, Column column);
    }
}
