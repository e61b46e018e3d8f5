/*
 * Turns a data-member token on a column into one custom attribute built from DataMemberFormat,
 * carrying a camel-cased form of the column name.
 */
using System;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins.DataAccess;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens {
    [ColumnTokenCodeSnippetGenerator(typeof(NDBGen.Descriptors.Columns.Tokens.DataMemberTokenDescriptor))]
    public sealed class DotNetDataMemberTokenCodeGenerator : DotNetColumnTokenCodeGeneratorBase<NDBGen.Descriptors.Columns.Tokens.DataMemberTokenDescriptor> {
		protected override object[] GenerateCustomAttributes() {
			// Takes the raw name's first letter in lower case and appends the Pascal-cased name
			// from its second character on, so the name must be non-empty for Substring(0, 1).
			string dataMemberName = Descriptor.Column.Name.Substring(0, 1).ToLower() + Descriptor.Column.Name.ToPascalCase().Substring(1);
			// The iD replacement covers names such as ID: if it stays ID when Pascal-cased, the
			// step above yields iD, and this turns it into id.
			return new object[] { ColumnMetadataHelper.CustomAttributes.DataMemberFormat.SetArgs(dataMemberName.Replace("iD", "id")) };
		}
	}
}
