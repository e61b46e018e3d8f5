/*
 * Converts declared SQL type names to DataType values and DataType values to CLR types. Parse
 * accepts a name, optionally followed by comma-separated size arguments. Map is an extension that
 * the DataTypeExtensions string and array checks build on.
 */
namespace NDBGen
{
	using System;

	public static class DataTypeMapper
	{
		/// <summary>
		/// Splits on commas. "nvarchar,50" keeps "nvarchar", and "decimal,18,2" keeps "decimal".
		/// When the second part is MAX in any case, the commas are removed instead, so
		/// "varchar,max" becomes "varcharmax" and parses case-insensitively to VarCharMax.
		/// </summary>
		public static DataType Parse(string dataType)
		{
			var split = dataType.Split(new char[] { ',' });

			string dataTypeName = null;

			if(split.Length == 1 || split[1].ToUpperInvariant() != "MAX")
				dataTypeName = split[0];
			else
				dataTypeName = dataType.Replace(",", string.Empty);

			try
			{
				return (DataType)Enum.Parse(typeof(DataType), dataTypeName, true);
			}
			catch(ArgumentException exception)
			{
				// Re-throws with the full input text, so the message shows which declared type was
				// rejected; the original failure is kept as the inner exception.
				throw new ArgumentException(dataType + " is not supported", "dataType", exception);
			}
		}

		public static Type Map(this DataType type)
		{
			switch(type)
			{
				case DataType.Binary:
				case DataType.VarBinary:
				case DataType.VarBinaryMax:
				case DataType.Timestamp:
					return typeof(byte[]);

				case DataType.Bit:
					return typeof(bool);

				case DataType.TinyInt:
					return typeof(byte);

				case DataType.SmallInt:
					return typeof(short);

				case DataType.Int:
					return typeof(int);

				case DataType.BigInt:
					return typeof(long);

				case DataType.Decimal:
					return typeof(decimal);

				case DataType.Money:
				case DataType.SmallMoney:
					return typeof(decimal);

				case DataType.Float:
					return typeof(double);

				case DataType.Date:
				case DataType.DateTime:
				case DataType.DateTime2:
				case DataType.SmallDateTime:
					return typeof(DateTime);

				case DataType.UniqueIdentifier:
					return typeof(Guid);

				case DataType.Char:
				case DataType.VarChar:
				case DataType.VarCharMax:
				case DataType.Text:
				case DataType.NChar:
				case DataType.NVarChar:
				case DataType.NVarCharMax:
				case DataType.NText:
					return typeof(string);

				case DataType.Xml:
					return typeof(System.Xml.Linq.XElement);

				// Members not listed above, such as Numeric, Real, SysName and None, end here.
				// This also makes IsStringType and IsArrayType throw for them.
				default:
					throw new NotSupportedException("The type '" + type + "' is not supported.");
			}
		}
	}
}
