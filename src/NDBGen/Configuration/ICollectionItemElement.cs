using System;

namespace NDBGen.Configuration
{
    /// <summary>
    /// Provides an interface to provide an item key so dictionaries can more easily be
    /// populated from ConfigurationElementCollections.
    /// </summary>
    public interface ICollectionItemElement
    {
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        Object Key { get; }
    }
}
