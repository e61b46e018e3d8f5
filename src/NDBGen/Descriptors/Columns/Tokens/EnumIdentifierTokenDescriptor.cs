using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Applies only to Char and VarChar columns.
    /// </summary>
    [ColumnTokenDescriptor(DataType.Char | DataType.VarChar)]
    public sealed class EnumIdentifierTokenDescriptor : ColumnTokenDescriptorBase
    {
        /// <summary>
        /// Gets the token that this descriptor represents.
        /// </summary>
        /// <value />
        protected override char Token
        {
            get { return '#'; }
        }
    }
}
