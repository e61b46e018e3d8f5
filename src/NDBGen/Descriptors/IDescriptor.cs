namespace NDBGen.Descriptors
{
    /// <summary>
    /// Marks a descriptor of a table, a column or a column's data type, which generators render.
    /// </summary>
    public interface IDescriptor
    {
    }
}
