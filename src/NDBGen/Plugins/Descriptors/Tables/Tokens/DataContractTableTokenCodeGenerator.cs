/*
 * Turns a data-contract token on a table into one custom attribute built from DataContractFormat,
 * carrying a camel-cased form of the table name.
 */
using System;
using NDBGen.Plugins.DataAccess;
using NDBGen.Descriptors.Tables.Tokens;

namespace NDBGen.Plugins.Descriptors.Tables.Tokens {
    [TableTokenCodeGenerator(typeof(NDBGen.Descriptors.Tables.Tokens.DataContractTokenDescriptor))]
    public sealed class DataContractTableTokenCodeGenerator : DotNetTableTokenCodeGeneratorBase {
        protected override object[] GenerateCustomAttributes() {
			// Uses the same casing rule as data members, with the raw first letter in lower case
			// and the Pascal-cased name from its second character on, but applies no iD
			// replacement.
			string dataContractName = Descriptor.TableName.Substring(0, 1).ToLower() + Descriptor.TableName.ToPascalCase().Substring(1);
			return new object[]{ TableMetadataHelper.CustomAttributes.DataContractFormat.SetArgs(dataContractName) };
		}
    }
}
