/*
 * A generator for one descriptor type, initialized with plugin data and the descriptor instance.
 */
using NDBGen.Descriptors;

namespace NDBGen.Plugins
{
    public interface IGenerator<TDescriptor> : IGenerator
        where TDescriptor : IDescriptor
    {
        void Init(IPluginData pluginData, TDescriptor descriptor);
    }
}
