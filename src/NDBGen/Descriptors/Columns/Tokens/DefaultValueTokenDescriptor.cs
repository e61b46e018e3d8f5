using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Gives the column's SQL default expression as its value.
    /// </summary>
    [ColumnTokenDescriptor(new Type[0], HasValue = true)]
    public sealed class DefaultValueTokenDescriptor : ColumnTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '='; }
        }
    }
}
