using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Marks a column of the table's primary key.
    /// </summary>
    [ColumnTokenDescriptor(new Type[0])]
    public sealed class PrimaryKeyTokenDescriptor : ColumnTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '*'; }
        }
    }
}
