/*
 * Flag set of column data types that descriptor metadata uses to say which column types it applies
 * to; values combine with bitwise OR and are tested with AND, and each member other than All is a
 * single bit.
 */
using System;

namespace NDBGen
{
    ///  <summary>
    /// A enum/mask used to determine what DataTypes a ColumnDescriptor should be run against.
    ///  </summary>
    [Flags]
    public enum DataType : long
    {
        /// <summary>
        /// All is long.MaxValue shifted right 11, which is 0x000FFFFFFFFFFFFF with the low 52 bits
        /// set, so it covers every bit below, from None at bit 0 up to Geography at bit 44.
        /// </summary>
        All = long.MaxValue >> (11) ,
        /// <summary>
        /// None is bit 0 rather than zero, so masking with None tests a real flag and All includes
        /// it.
        /// </summary>
        None = 0x1,
        Bit = 0x2,
        TinyInt = 0x4,
        SmallInt = 0x8,
        Int = 0x10,
        BigInt = 0x20,
        Real = 0x40,
        Numeric = 0x80,
        Decimal = 0x100,
        Float = 0x200,
        Money = 0x400,
        SmallMoney = 0x800,
        Date = 0x1000,
        DateTime = 0x2000,
        DateTime2 = 0x4000,
        SmallDateTime = 0x8000,
        Time = 0x10000,
        DateTimeOffset = 0x20000,
        UniqueIdentifier = 0x40000,
        Binary = 0x80000,
        Timestamp = 0x100000,
        /// <summary>
        /// Version has the same value as Timestamp, so the two cannot be told apart in a mask.
        /// </summary>
        Version = Timestamp,
        VarBinary = 0x200000,
        VarBinaryMax = 0x400000,
        Image = 0x800000,
        Char = 0x1000000,
        NChar = 0x20000000,
        NVarChar = 0x40000000,
        NVarCharMax = 0x80000000,
        VarChar = 0x100000000,
        VarCharMax = 0x200000000,
        Text = 0x400000000,
        NText = 0x800000000,
        Xml = 0x1000000000,
        SysName = 0x2000000000,
        Variant = 0x4000000000,
        UserDefinedType = 0x8000000000,
        UserDefinedTableType = 0x10000000000,
        UserDefinedDataType = 0x20000000000,
        HierarchyId = 0x40000000000,
        Geometry = 0x80000000000,
        Geography = 0x100000000000
    }
}
