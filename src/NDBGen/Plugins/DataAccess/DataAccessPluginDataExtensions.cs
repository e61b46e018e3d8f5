/*
 * Resolves code snippet generators for descriptors in the data access plugin.
 * DataAccessGeneratorPluginData fixes PluginData's three generator type parameters to the code
 * snippet generator interfaces. Each GetGeneratorForDescriptor overload looks up the descriptor's
 * exact runtime type in the matching dictionary of the calling generator's PluginData. When a
 * match is found, ActivateGenerator creates a new instance and initializes it with that plugin
 * data and the descriptor. A subclass of a registered descriptor type finds no entry and gets
 * null.
 */
namespace NDBGen.Plugins.DataAccess
{
	using System;
	using NDBGen.Descriptors;
	using NDBGen.Descriptors.Columns;
	using NDBGen.Descriptors.Columns.DataTypes;
	using NDBGen.Descriptors.Tables;
	using NDBGen.Descriptors.Tables.Tokens;

	using NDBGen.Configuration;
	using NDBGen.Descriptors.Columns.Tokens;

	public class DataAccessGeneratorPluginData : PluginData<IColumnDataTypeCodeSnippetGenerator, IColumnTokenCodeSnippetGenerator, ITableTokenCodeSnippetGenerator>
	{
		#region Constructors ***********************************************
		internal DataAccessGeneratorPluginData(ParsedInput parsedInput)
			: base(parsedInput)
		{ }		
		#endregion
	}

	public static class DataAccessPluginDataExtensions
	{
		#region Type: ColumnDataTypeDescriptorBase<IColumnDataTypeCodeSnippetGenerator>

		/// <summary>
		/// Gets the descriptor's generator, or null if one does not exist.
		/// </summary>
		/// <param name="descriptor">The descriptor</param>
		/// <returns>An initialized generator</returns>
		public static IColumnDataTypeCodeSnippetGenerator GetGeneratorForDescriptor(this IGenerator generator, IColumnDataTypeDescriptor descriptor)
		{
			Type generatorType;
			// TryGetValue keys on descriptor.GetType(), so only an exact type match succeeds. Each
			// successful call builds a new generator; nothing is cached.
			if(generator.PluginData.ColumnDataTypeGenerators.TryGetValue(descriptor.GetType(), out generatorType))
				return ActivateGenerator<IColumnDataTypeCodeSnippetGenerator, IColumnDataTypeDescriptor>(generatorType, generator.PluginData, descriptor);
			else
				return null;
		} 
		#endregion

		#region Type: ColumnTokenDescriptorBase<IColumnTokenCodeSnippetGenerator>

		/// <summary>
		/// Gets the descriptor's generator, or null if one does not exist.
		/// </summary>
		/// <param name="descriptor">The descriptor</param>
		/// <returns>An initialized generator</returns>
		public static IColumnTokenCodeSnippetGenerator GetGeneratorForDescriptor(this IGenerator generator, IColumnTokenDescriptor descriptor)
		{
			Type generatorType;
			// Same lookup and activation as the data type overload, but against the column token
			// map.
			if(generator.PluginData.ColumnTokenGenerators.TryGetValue(descriptor.GetType(), out generatorType))
				return ActivateGenerator<IColumnTokenCodeSnippetGenerator, IColumnTokenDescriptor>(generatorType, generator.PluginData, descriptor);
			else
				return null;
		} 
		#endregion

		#region Type: TableTokenDescriptorBase<ITableTokenCodeSnippetGenerator>
		/// <summary>
		/// Gets the descriptor's generator, or null if one does not exist.
		/// </summary>
		/// <param name="descriptor">The descriptor</param>
		/// <returns>An initialized generator</returns>
		public static ITableTokenCodeSnippetGenerator GetGeneratorForDescriptor(this IGenerator generator, ITableTokenDescriptor descriptor)
		{
			Type generatorType;
			// Table-level tokens use their own map, separate from the column token map.
			if(generator.PluginData.TableTokenGenerators.TryGetValue(descriptor.GetType(), out generatorType))
				return ActivateGenerator<ITableTokenCodeSnippetGenerator, ITableTokenDescriptor>(generatorType, generator.PluginData, descriptor);
			else
				return null;
		} 
		#endregion

		#region Helper methods
		/// <summary>
		/// generatorType needs a public parameterless constructor for Activator.CreateInstance, and
		/// it must implement TGenerator or the cast throws InvalidCastException.
		/// </summary>
		internal static TGenerator ActivateGenerator<TGenerator, TDescriptor>(Type generatorType, IPluginData pluginData, TDescriptor descriptor)
			where TGenerator : IGenerator<TDescriptor>
			where TDescriptor : IDescriptor
		{
			TGenerator generatorObject = (TGenerator)Activator.CreateInstance(generatorType);
			// The generator is initialized here, so callers receive it already bound to this
			// plugin data and descriptor.
			generatorObject.Init(pluginData, descriptor);

			return generatorObject;
		} 
		#endregion
	}
}
