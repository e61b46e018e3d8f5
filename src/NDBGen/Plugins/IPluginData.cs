using NDBGen.Descriptors;
using NDBGen.Descriptors.Columns.DataTypes;
using NDBGen.Descriptors.Columns.Tokens;
using System;

namespace NDBGen.Plugins
{
    /// <summary>
    /// Provides the details necessary for generating an output artifact.
    /// </summary>
    public interface IPluginData
    {
        ParsedInput ParsedInput { get; }
        /// <summary>
        /// Each map goes from a descriptor type to the generator type that renders it.
        /// </summary>
        ReadOnlyDictionary<System.Type, System.Type> ColumnDataTypeGenerators { get; }

        ReadOnlyDictionary<System.Type, System.Type> ColumnTokenGenerators { get; }
        ReadOnlyDictionary<Type, Type> TableTokenGenerators { get; }

    }
}
