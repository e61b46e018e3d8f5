namespace NDBGen.Plugins.Database
{
	using System;
	using NDBGen.Descriptors.Columns.DataTypes;
	using NDBGen.Descriptors.Columns.Tokens;
	using NDBGen.Descriptors.Tables.Tokens;
	using NDBGen.Plugins.DataAccess;

	/// <summary>
	/// Binds the plugin data to the script-snippet generator contracts used for database output.
	/// No table token script generator exists, so that slot takes the plain generator contract.
	/// </summary>
	public class DatabaseGeneratorPluginData : PluginData<IColumnDataTypeScriptSnippetGenerator, IColumnTokenScriptSnippetGenerator, IGenerator<ITableTokenDescriptor>>
	{
		internal DatabaseGeneratorPluginData(ParsedInput parsedInput)
			: base(parsedInput)
		{ }
	}

	public static class DatabasePluginDataExtensions
	{
		/// <summary>
		/// Gets an initialized script generator for the descriptor, or null if none exists.
		/// </summary>
		public static IColumnDataTypeScriptSnippetGenerator GetGeneratorForDescriptor(this IGenerator generator, IColumnDataTypeDescriptor descriptor)
		{
			Type generatorType;
			if (generator.PluginData.ColumnDataTypeGenerators.TryGetValue(descriptor.GetType(), out generatorType))
				return DataAccessPluginDataExtensions.ActivateGenerator<IColumnDataTypeScriptSnippetGenerator, IColumnDataTypeDescriptor>(generatorType, generator.PluginData, descriptor);
			else
				return null;
		}

		/// <summary>
		/// Gets an initialized script generator for the descriptor, or null if none exists.
		/// </summary>
		public static IColumnTokenScriptSnippetGenerator GetGeneratorForDescriptor(this IGenerator generator, IColumnTokenDescriptor descriptor)
		{
			Type generatorType;
			if (generator.PluginData.ColumnTokenGenerators.TryGetValue(descriptor.GetType(), out generatorType))
				return DataAccessPluginDataExtensions.ActivateGenerator<IColumnTokenScriptSnippetGenerator, IColumnTokenDescriptor>(generatorType, generator.PluginData, descriptor);
			else
				return null;
		}
	}
}
