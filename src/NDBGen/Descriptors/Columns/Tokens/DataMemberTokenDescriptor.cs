/*
 * Column token descriptor identified by the '~' character. It declares no value and passes an
 * empty type array to its attribute.
 */
namespace NDBGen.Descriptors.Columns.Tokens
{
	using System;
	using NDBGen.Plugins.DataAccess;

	[ColumnTokenDescriptor(new Type[0])]
	public sealed class DataMemberTokenDescriptor : ColumnTokenDescriptorBase
	{
		#region Properties *************************************************
		protected override char Token
		{
			get { return '~'; }
		} 
		#endregion
	}
}
