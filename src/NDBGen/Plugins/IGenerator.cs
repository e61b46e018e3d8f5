/*
 * The base generator contract, which exposes the parsed input and the plugin data it works from.
 */
using NDBGen.Descriptors;

namespace NDBGen.Plugins
{
    public interface IGenerator
    {
        ParsedInput ParsedInput { get; }
        IPluginData PluginData { get; }
    }
}
