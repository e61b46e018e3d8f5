namespace NDBGen.Plugins.Descriptors.Columns
{
	internal static class ColumnMetadataHelper
	{
		public static readonly string NoSql = string.Empty;
		/// <summary>
		/// Characters a token may not contain.
		/// </summary>
		internal static readonly char[] ReservedTokenChars = new char[] { '.' };
	}
}
