namespace NDBGen.Plugins.DataAccess
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Registers a code generator for the given table token descriptor type under the
	/// ITableTokenCodeSnippetGenerator contract.
	/// </summary>
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class TableTokenCodeGeneratorAttribute : GeneratorAttribute
	{
		public TableTokenCodeGeneratorAttribute(Type tokenDescriptorType)
			: base(tokenDescriptorType, typeof(NDBGen.Descriptors.Tables.Tokens.ITableTokenDescriptor), typeof(ITableTokenCodeSnippetGenerator))
		{ }
	}
}
