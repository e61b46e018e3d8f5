namespace NDBGen.Plugins
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Registers a generator for a column token descriptor under the
	/// IColumnTokenScriptSnippetGenerator contract.
	/// </summary>
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ColumnTokenScriptSnippetGeneratorAttribute : GeneratorAttribute
	{
		public ColumnTokenScriptSnippetGeneratorAttribute(Type tokenDescriptorType)
			: base(tokenDescriptorType, typeof(NDBGen.Descriptors.Columns.Tokens.IColumnTokenDescriptor), typeof(IColumnTokenScriptSnippetGenerator))
		{ }
	}
}
