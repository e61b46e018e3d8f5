using System.ComponentModel;

namespace NDBGen.Descriptors
{
    /// <summary>
    /// A simpler interface for token metadata that can be mef attributes
    /// </summary>
    public interface ITokenDescriptorMetadata
    {
        /// <summary>
        /// Leaving this out of the metadata means the descriptor applies to every data type.
        /// </summary>
        [DefaultValue(DataType.All)]
        DataType DataTypes { get; }
    }
}
