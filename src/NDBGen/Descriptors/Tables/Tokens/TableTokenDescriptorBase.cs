/*
 * Gives table token descriptors their marker character and the table name, which Init stores for
 * callers to read afterwards.
 */
namespace NDBGen.Descriptors.Tables.Tokens
{
    /// <summary>
    /// Base for single-character table markers.
    /// </summary>
    public abstract class TableTokenDescriptorBase : ITableTokenDescriptor
    {
        protected abstract char Token { get; }

        public string TableName { get; private set; }

        public void Init(string tableName)
        {
            this.TableName = tableName;
        }

        /// <summary>
        /// This explicit implementation exposes the protected Token through the ITokenDescriptor
        /// contract.
        /// </summary>
        char ITokenDescriptor.Token
        {
            get { return this.Token; }
        }
    }
}
