/*
 * Builds a SQL Server column declaration for a standard data type. Init picks one of three
 * formats, fills it and caches the result. WriteSql only writes that cached text, so Init must run
 * first.
 */
using System;
using NDBGen.Descriptors.Columns.DataTypes;

namespace NDBGen.Plugins.Descriptors.Columns.DataTypes
{
	[ColumnDataTypeScriptSnippetGenerator(typeof(StandardDataTypeDescriptor))]
	public sealed class SqlServerStandardDataTypeScriptGenerator : SqlServerScriptSnippetGeneratorBase<IColumnDataTypeDescriptor>, IColumnDataTypeScriptSnippetGenerator
	{
		private const string SQL_FORMAT = "[{0}] {1}";
		private const string SQL_LENGTH_FORMAT = "[{0}] {1}({2})";
		private const string SQL_SCALE_FORMAT = "[{0}] {1}({2},{3})";

		private string SqlDeclaration
		{ get; set; }

		protected override void Init(IPluginData pluginData, IColumnDataTypeDescriptor descriptor)
		{
			base.Init(pluginData, descriptor);

			string format;

			// Scale is checked before length, so a column with length 18 and scale 2 ends in
			// (18,2). A max-length type with no length still takes the one-argument form.
			if (this.Descriptor.Column.Scale.HasValue)
			{
				format = SQL_SCALE_FORMAT;
			}
			else if (this.Descriptor.Column.Length.HasValue || this.Descriptor.Column.DataType.IsMaxLengthType())
			{
				format = SQL_LENGTH_FORMAT;
			}
			else
			{
				format = SQL_FORMAT;
			}

			// Every "max" is removed from the lowercased type name. A type whose lowercased name
			// is nvarcharmax and for which IsMaxLengthType holds gives nvarchar(max) when no
			// length is set. Arguments the chosen format does not use are ignored.
			this.SqlDeclaration = string.Format(
				format,
				this.Descriptor.Column.Name,
				this.Descriptor.Column.DataType.ToString().ToLower().Replace("max", string.Empty),
				(object)this.Descriptor.Column.Length ?? (this.Descriptor.Column.DataType.IsMaxLengthType() ? "max" : string.Empty),
				(object)this.Descriptor.Column.Scale ?? string.Empty
				);
		}

		void IColumnDataTypeScriptSnippetGenerator.WriteSql(IIndentedTextWriter writer)
		{
			writer.Write(this.SqlDeclaration);
		}
	}

}
