/*
 * Holds the parsed input and three read-only maps, one each for column data type, column token and
 * table token descriptors, each going from a descriptor type to a generator type. The constructor
 * loads exported generators from PluginLibraries.Catalog. It then gathers the distinct runtime
 * descriptor types that the input's tables and columns actually use. It keeps only generators
 * whose metadata names one of those types, keyed by that type. The extension lookups in
 * DataAccessPluginDataExtensions read these maps through IPluginData.
 */
namespace NDBGen.Plugins
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition.Hosting;
	using System.Linq;

	public class PluginData<TColumnDataTypeSnippetGenerator, TColumnTokenSnippetGenerator, TTableTokenSnippetGenerator> : IPluginData
		where TColumnDataTypeSnippetGenerator : IGenerator<NDBGen.Descriptors.Columns.DataTypes.IColumnDataTypeDescriptor>
		where TColumnTokenSnippetGenerator : IGenerator<NDBGen.Descriptors.Columns.Tokens.IColumnTokenDescriptor>
		where TTableTokenSnippetGenerator : IGenerator<NDBGen.Descriptors.Tables.Tokens.ITableTokenDescriptor>
	{
		/// <summary>
		/// Keys every map by the descriptor type named in a generator's metadata.
		/// </summary>
		private static readonly Func<IGeneratorMetadata, Type> keySelector = x => x.GeneratorForDescriptorType;

		#region Methods
		public ParsedInput ParsedInput
		{
			get;
			protected set;
		}

		#region Helper methods
		/// <summary>
		/// Wraps a sequence of used descriptor types in a test for generator metadata. The lambda
		/// enumerates the passed sequence again on every call, so a deferred Distinct query is
		/// re-evaluated for each export tested.
		/// </summary>
		Func<IGeneratorMetadata, bool> GetFilterPredicate(IEnumerable<Type> types)
		{
			return x => types.Contains(x.GeneratorForDescriptorType);
		} 
		#endregion
		#endregion

		#region Constructors ***********************************************
		internal PluginData(ParsedInput parsedInput)
		{
			this.ParsedInput = parsedInput;

			// Get generators
			GeneratorLibraries<TColumnDataTypeSnippetGenerator, TColumnTokenSnippetGenerator, TTableTokenSnippetGenerator> generators
				= new GeneratorLibraries<TColumnDataTypeSnippetGenerator, TColumnTokenSnippetGenerator, TTableTokenSnippetGenerator>();

			// Get all types from tables in parsedInput
			var columnDataTypeDescriptorTypes = parsedInput.Tables.SelectMany(table => table.Columns, (table, column) => column.DataTypeDescriptor.GetType());

			// Goes from tables to columns, then to each column's token descriptors, and yields
			// each token's runtime type. For example, two columns that each carry a '~' token
			// yield that type twice until Distinct removes the repeat.
			var tokenDescriptorTypes = parsedInput.Tables.SelectMany(table => table.Columns, (table, column) => new { table, column })
				.SelectMany(a => a.column.Descriptors, (a, tokenDescriptor) => tokenDescriptor.GetType());

			// Table tokens come from table.Descriptors and are tracked separately from column
			// tokens.
			var tableTokenDescriptorTypes = parsedInput.Tables.SelectMany(table => table.Descriptors, (table, tokenDescriptor) => tokenDescriptor.GetType()); 

			// A descriptor type used in the input but with no matching export gets no entry, and
			// the later lookups report it as null.
			this.ColumnDataTypeGenerators = generators.ColumnDataTypeGenerators.FindTypeDictionary(GetFilterPredicate(columnDataTypeDescriptorTypes.Distinct()), keySelector);
			this.ColumnTokenGenerators = generators.ColumnTokenGenerators.FindTypeDictionary(GetFilterPredicate(tokenDescriptorTypes.Distinct()), keySelector);
			this.TableTokenGenerators = generators.TableTokenGenerators.FindTypeDictionary(GetFilterPredicate(tableTokenDescriptorTypes.Distinct()), keySelector);
		}
		#endregion

		#region Properties *************************************************
		/// <summary>
		/// Assigned only in the constructor; the explicit IPluginData members below return these
		/// same instances.
		/// </summary>
		internal ReadOnlyDictionary<Type, Type> ColumnDataTypeGenerators { get; private set; }
		internal ReadOnlyDictionary<Type, Type> ColumnTokenGenerators { get; private set; }
		internal ReadOnlyDictionary<Type, Type> TableTokenGenerators { get; private set; }

		#region Explicit IPluginData Implementation
		ReadOnlyDictionary<Type, Type> IPluginData.ColumnDataTypeGenerators { get { return this.ColumnDataTypeGenerators; } }
		ReadOnlyDictionary<Type, Type> IPluginData.ColumnTokenGenerators { get { return this.ColumnTokenGenerators; } }
		ReadOnlyDictionary<Type, Type> IPluginData.TableTokenGenerators { get { return this.TableTokenGenerators; } }
		#endregion
		#endregion

		#region Nested classes
		/// <summary>
		/// Groups one export library per generator kind, all built over the same shared catalog
		/// when PluginData is constructed.
		/// </summary>
		private class GeneratorLibraries<TColumnDataTypeSnippetGenerator, TColumnTokenSnippetGenerator, TTableTokenSnippetGenerator>
		{
			#region Constructors *******************************************
			internal GeneratorLibraries()
			{
				this.ColumnDataTypeGenerators = new ExportLibrary<TColumnDataTypeSnippetGenerator, IGeneratorMetadata>(PluginLibraries.Catalog);
				this.ColumnTokenGenerators = new ExportLibrary<TColumnTokenSnippetGenerator, IGeneratorMetadata>(PluginLibraries.Catalog);
				this.TableTokenGenerators = new ExportLibrary<TTableTokenSnippetGenerator, IGeneratorMetadata>(PluginLibraries.Catalog);
			}
			#endregion

			#region Properties *********************************************
			internal ExportLibrary<TColumnDataTypeSnippetGenerator, IGeneratorMetadata> ColumnDataTypeGenerators { get; private set; }
			internal ExportLibrary<TColumnTokenSnippetGenerator, IGeneratorMetadata> ColumnTokenGenerators { get; private set; }
			internal ExportLibrary<TTableTokenSnippetGenerator, IGeneratorMetadata> TableTokenGenerators { get; private set; } 
			#endregion
		}
		#endregion
	}
}
