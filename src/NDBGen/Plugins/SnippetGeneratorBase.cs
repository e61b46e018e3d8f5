/*
 * Stores the plugin data and descriptor that the generator contract's Init supplies and exposes
 * them to derived generators. ParsedInput is read through the plugin data, so it is available only
 * after Init.
 */
using NDBGen.Descriptors;

namespace NDBGen.Plugins
{
    /// <summary>
    /// Base for generators that render one descriptor with the given plugin data.
    /// </summary>
    public abstract class SnippetGeneratorBase<TDescriptor, TPluginData> : IGenerator<TDescriptor>
        where TDescriptor : IDescriptor
        where TPluginData : IPluginData
    {
        protected TDescriptor Descriptor { get; private set; }
        protected TPluginData PluginData { get; private set; }
        protected ParsedInput ParsedInput { get { return this.PluginData.ParsedInput; } }

        /// <summary>
        /// Casts the plugin data to TPluginData, so data of another type throws
        /// InvalidCastException. Overrides should call this base so the properties get set.
        /// </summary>
        protected virtual void Init(IPluginData pluginData, TDescriptor descriptor)
        {
            this.PluginData = (TPluginData)pluginData;
            this.Descriptor = descriptor;
        }

        /// <summary>
        /// Routes the contract call to the virtual Init so that overrides run.
        /// </summary>
        void IGenerator<TDescriptor>.Init(IPluginData pluginData, TDescriptor descriptor)
        {
            this.Init(pluginData, descriptor);
        }

        ParsedInput IGenerator.ParsedInput { get { return this.ParsedInput; } }
        IPluginData IGenerator.PluginData { get { return this.PluginData; } }
    }
}
