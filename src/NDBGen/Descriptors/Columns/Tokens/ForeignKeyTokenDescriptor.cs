/*
 * Reads a column's foreign-key token, marked with '>', whose value names the referenced column as
 * three dot-separated parts.
 */
using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// References another table's column, given as "schema.table.column".
    /// </summary>
    [ColumnTokenDescriptor(new Type[0], HasValue = true)]
    public sealed class ForeignKeyTokenDescriptor : ColumnTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '>'; }
        }

        /// <summary>
        /// Each getter splits TokenValue again. For "dbo.Users.Id" this gives "dbo", "Users" and
        /// "Id", so the value needs all three parts.
        /// </summary>
        public string ForeignKeySchema
        {
            get { return this.TokenValue.Split('.')[0]; }
        }

        public string ForeignKeyTable
        {
            get { return this.TokenValue.Split('.')[1]; }
        }

        public string ForeignKeyColumn
        {
            get { return this.TokenValue.Split('.')[2]; }
        }
    }
}
