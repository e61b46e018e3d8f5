/*
 * MEF metadata attribute that marks a class as the script snippet generator for one column data
 * type descriptor type. The base receives that type together with the descriptor interface and the
 * generator interface.
 */
namespace NDBGen.Plugins
{
	using System;
	using System.ComponentModel.Composition;

	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ColumnDataTypeScriptSnippetGeneratorAttribute : GeneratorAttribute
	{
		public ColumnDataTypeScriptSnippetGeneratorAttribute(Type dataTypeDescriptorType)
			: base(dataTypeDescriptorType, typeof(NDBGen.Descriptors.Columns.DataTypes.IColumnDataTypeDescriptor), typeof(IColumnDataTypeScriptSnippetGenerator))
		{ }
	}
}
