namespace NDBGen.Plugins.DataAccess
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Registers a code-snippet generator for the given column data type descriptor type under the
	/// IColumnDataTypeCodeSnippetGenerator contract.
	/// </summary>
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ColumnDataTypeCodeSnippetGeneratorAttribute : GeneratorAttribute
	{
		public ColumnDataTypeCodeSnippetGeneratorAttribute(Type dataTypeDescriptorType)
			: base(dataTypeDescriptorType, typeof(NDBGen.Descriptors.Columns.DataTypes.IColumnDataTypeDescriptor), typeof(IColumnDataTypeCodeSnippetGenerator))
		{ }
	}
}
