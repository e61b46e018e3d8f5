/*
 * Builds a SQL Server declaration for a row-version column. Init formats the bracketed column name
 * with the timestamp type once. WriteSql only writes that cached text, so Init must run before
 * WriteSql.
 */
using NDBGen.Descriptors.Columns.DataTypes;

namespace NDBGen.Plugins.Descriptors.Columns.DataTypes
{
	[ColumnDataTypeScriptSnippetGenerator(typeof(RowVersionDataTypeDescriptor))]
	public sealed class SqlServerRowVersionDataTypeScriptGenerator : SqlServerScriptSnippetGeneratorBase<IColumnDataTypeDescriptor>, IColumnDataTypeScriptSnippetGenerator
	{
		private const string SQL_FORMAT = "[{0}] timestamp";

		private string SqlDeclaration
		{ get; set; }

		protected override void Init(IPluginData pluginData, IColumnDataTypeDescriptor descriptor)
		{
			base.Init(pluginData, descriptor);

			// For a column named Version this gives [Version] timestamp.
			this.SqlDeclaration = string.Format(SQL_FORMAT, this.Descriptor.Column.Name);
		}

		void IColumnDataTypeScriptSnippetGenerator.WriteSql(IIndentedTextWriter writer)
		{
			writer.Write(this.SqlDeclaration);
		}
	}
}
