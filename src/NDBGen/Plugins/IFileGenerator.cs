/*
 * A generator for a whole file, initialized with plugin data of its own type.
 */
namespace NDBGen.Plugins
{
    public interface  IFileGenerator<TPluginData> : IGenerator
        where TPluginData : IPluginData
    {
        void Init(TPluginData pluginData);
    }
}
