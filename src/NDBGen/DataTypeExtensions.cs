/*
 * Classification checks on DataType used when emitting code and scripts. IsStringType and
 * IsArrayType go through DataTypeMapper.Map, so they throw NotSupportedException for any member
 * Map does not handle. The max-length, big, quoting and convert checks are plain switches over
 * enum members and never throw.
 */
namespace NDBGen
{
	using System;

	public static class DataTypeExtensions
	{
		public static bool IsStringType(this DataType dataType)
		{
			return DataTypeMapper.Map(dataType) == typeof(string);
		}
		/// <summary>
		/// Map gives byte[] for Binary, VarBinary, VarBinaryMax and Timestamp, so those four are
		/// the array types here.
		/// </summary>
		public static bool IsArrayType(this DataType dataType)
		{
			var mappedType = DataTypeMapper.Map(dataType);

			return mappedType.IsArray && mappedType != typeof(string);
		}
		public static bool IsMaxLengthType(this DataType dataType)
		{
			switch(dataType)
			{
				case DataType.VarBinaryMax:
				case DataType.NVarCharMax:
				case DataType.VarCharMax:
					return true;

				default:
					return false;
			}
		}
		public static bool IsBigType(this DataType dataType)
		{
			switch(dataType) {
				case DataType.Binary:
				case DataType.VarBinaryMax:
				case DataType.VarCharMax:
				case DataType.NVarCharMax:
				case DataType.Text:
				case DataType.NText:
				case DataType.Xml:
					return true;
				
				default:
					return false;
			}
		}

		/// <summary>
		/// Numeric, money, binary, Timestamp and SysName members return false. Every other member,
		/// such as character, date, UniqueIdentifier and Xml, falls to the default and returns
		/// true.
		/// </summary>
		public static bool RequiresQuotes(this DataType dataType)
		{
			switch(dataType)
			{
				case DataType.Bit:
				case DataType.TinyInt:
				case DataType.SmallInt:
				case DataType.Int:
				case DataType.BigInt:
				case DataType.Numeric:
				case DataType.Decimal:
				case DataType.Real:
				case DataType.Float:
				case DataType.Money:
				case DataType.SmallMoney:
				case DataType.Binary:
				case DataType.Timestamp:
				case DataType.VarBinary:
				case DataType.VarBinaryMax:
				case DataType.SysName:
					return false;

				default:
					return true;
			}
		}

		/// <summary>
		/// Only UniqueIdentifier returns true; every other member returns false.
		/// </summary>
		public static bool RequiresConvert(this DataType dataType)
		{
			switch(dataType)
			{
				case DataType.UniqueIdentifier:
					return true;

				default:
					return false;
			}
		}
	}
}
