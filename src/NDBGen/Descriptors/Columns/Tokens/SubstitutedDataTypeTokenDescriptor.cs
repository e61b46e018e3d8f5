/*
 * Column token descriptor identified by '$'. Its attribute marks it as carrying a value. ToString
 * rebuilds the token text, so a value of "MyType" gives "$MyType".
 */
namespace NDBGen.Descriptors.Columns.Tokens
{
    using System;
    using NDBGen.Plugins.DataAccess;

	[ColumnTokenDescriptor(new Type[0], HasValue = true)]
	public sealed class SubstitutedDataTypeTokenDescriptor : ColumnTokenDescriptorBase
	{
		protected override char Token
		{
			get { return '$'; }
		}

		public SubstitutedDataTypeTokenDescriptor()
		{ }
		/// <summary>
		/// Creates a new column with DataType.None and passes it to base Init together with the
		/// substituted type name.
		/// </summary>
		internal SubstitutedDataTypeTokenDescriptor(Table table, string columnName, string substitutedTypeName)
		{
			Column column = new Column(table, columnName, DataType.None);
			base.Init(table, column, substitutedTypeName);
		}

		public override string ToString()
		{
			return Token.ToString() + this.TokenValue;
		}
	}
}
