using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Marks a nullable column. It is added to every column; only a written token is active.
    /// </summary>
    [ColumnTokenDescriptor(new Type[0], GeneratesWhenNotPresent = true)]
    public sealed class NullableTokenDescriptor : ColumnTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '?'; }
        }

        /// <summary>
        /// True when the token was written, so the column is nullable.
        /// </summary>
        public bool IsActive
        {
            get { return !String.IsNullOrEmpty(this.TokenValue); }
        }
    }
}
