/*
 * MEF metadata attribute that marks a class as the code snippet generator for one column token
 * descriptor type. The base receives that type along with the token descriptor and generator
 * interfaces.
 */
namespace NDBGen.Plugins.DataAccess
{
    using System;
    using System.ComponentModel.Composition;

	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ColumnTokenCodeSnippetGeneratorAttribute : GeneratorAttribute
	{
		public ColumnTokenCodeSnippetGeneratorAttribute(Type tokenDescriptorType)
			: base(tokenDescriptorType, typeof(NDBGen.Descriptors.Columns.Tokens.IColumnTokenDescriptor), typeof(IColumnTokenCodeSnippetGenerator))
		{ }
	}
}
