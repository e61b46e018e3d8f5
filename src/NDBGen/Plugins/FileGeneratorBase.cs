/*
 * Base class for file generators. Init stores the plugin data, and ParsedInput is read from it on
 * every access. Both are also exposed through explicit IGenerator members, so Init must run before
 * either is used.
 */
namespace NDBGen.Plugins
{
	public abstract class FileGeneratorBase<TPluginData> : IFileGenerator<TPluginData> where TPluginData : IPluginData
	{
		public void Init(TPluginData pluginData)
		{
			this.PluginData = pluginData;
		}

		protected ParsedInput ParsedInput { get { return this.PluginData.ParsedInput; } }
		protected TPluginData PluginData { get; private set; }

		#region Explicit IGenerator implementation
		ParsedInput IGenerator.ParsedInput { get { return this.ParsedInput; } }
		IPluginData IGenerator.PluginData { get { return this.PluginData; } }
		#endregion
	}
}
