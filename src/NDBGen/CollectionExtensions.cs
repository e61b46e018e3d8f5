using System.Collections.Generic;
using System.Linq;
using NDBGen.Descriptors;
using NDBGen.Descriptors.Columns.DataTypes;

namespace NDBGen
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Orders items by <see cref="IOrderedMetadata.GenerationIndex"/>; items without one come
        /// last, and ties keep their order.
        /// </summary>
        public static IEnumerable<T> SortOrdered<T>(this IEnumerable<T> items)
        {
            return items.OrderBy(item => item is IOrderedMetadata ? ((IOrderedMetadata)item).GenerationIndex : int.MaxValue);
        }

        /// <summary>
        /// Finds the data type descriptor whose data types include the given one, or null.
        /// </summary>
        public static IColumnDataTypeDescriptor FindOneForDataType(this ExportLibrary<IColumnDataTypeDescriptor, ITokenDescriptorMetadata> library, DataType dataType)
        {
            return library.FindOne(metadata => (metadata.DataTypes & dataType) == dataType);
        }
    }
}
