using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Marks the column that holds an enum table's values.
    /// </summary>
    [ColumnTokenDescriptor(DataType.TinyInt | DataType.SmallInt | DataType.Int | DataType.BigInt)]
    public sealed class EnumValueTokenDescriptor : ColumnTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '%'; }
        }
    }
}
