/*
 * Export metadata giving a plugin's configuration name.
 */
namespace NDBGen.Plugins
{
    public interface INamedPluginMetadata
    {
        string ConfigurationName { get; }
    }
}
