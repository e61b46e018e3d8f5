/*
 * Holds static DataType arrays for metadata use. All lists DataType values explicitly, including
 * DataType.None, while None is an empty array.
 */
using System;

namespace NDBGen
{
    internal static class MetadataHelper
    {
        public static class DataTypes
        {
            /// <summary>
            /// This list is written out by hand, so a value added to DataType is not included
            /// unless it is also added here.
            /// </summary>
            public static readonly DataType[] All = new[] { DataType.BigInt, DataType.Binary, DataType.Bit, DataType.Char, DataType.Date, DataType.DateTime, DataType.DateTime2, DataType.DateTimeOffset, DataType.Decimal, DataType.Float, DataType.Geography, DataType.Geometry, DataType.HierarchyId, DataType.Image, DataType.Int, DataType.Money, DataType.NChar, DataType.NText, DataType.NVarChar, DataType.NVarCharMax, DataType.None, DataType.Numeric, DataType.Real, DataType.SmallDateTime, DataType.SmallInt, DataType.SmallMoney, DataType.SysName, DataType.Text, DataType.Time, DataType.Timestamp, DataType.TinyInt, DataType.UniqueIdentifier, DataType.UserDefinedDataType, DataType.UserDefinedTableType, DataType.UserDefinedType, DataType.VarBinary, DataType.VarBinaryMax, DataType.VarChar, DataType.VarCharMax, DataType.Variant, DataType.Xml };
            public static readonly DataType[] None = new DataType[0];
        }
    }
}
