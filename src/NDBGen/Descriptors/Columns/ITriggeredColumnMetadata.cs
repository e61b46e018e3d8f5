/*
 * MEF metadata contract, exported by implementers through InheritedExport, listing the metadata
 * types it requires and deciding per data type whether it is triggered.
 */
using System.ComponentModel.Composition;

namespace NDBGen.Descriptors.Columns
{
    [InheritedExport]
    public interface ITriggeredColumnMetadata : ITokenDescriptorMetadata
    {
        System.Type[] RequiredMetadata { get; }
        bool IsTriggered(DataType dataType);
    }
}
