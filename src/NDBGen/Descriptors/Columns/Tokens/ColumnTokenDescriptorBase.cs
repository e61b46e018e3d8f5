using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Base for single-character column markers, optionally carrying a value.
    /// </summary>
    public abstract class ColumnTokenDescriptorBase : ColumnDescriptorBase, IColumnTokenDescriptor
    {
        protected abstract char Token { get; }

        public ColumnTokenDescriptorBase() { }

        /// <summary>
        /// Used in unit tests.
        /// </summary>
        internal ColumnTokenDescriptorBase(Table table, string columnName, string tokenValue)
        {
            var c = new Column(table, columnName, DataType.None);
            Init(table, c, tokenValue);
        }

        /// <summary>
        /// Gets the value of this token.
        /// </summary>
        /// <value />
        public virtual string TokenValue { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether <see cref="Init"/> has been called.
        /// </summary>
        protected bool InitCalled { get; set; }

        /// <summary>
        /// Initializes this token.
        /// </summary>
        protected virtual void Init(Table table, Column column, string tokenValue)
        {
            base.Init(table, column);
            if (tokenValue != null)
                TokenValue = tokenValue;
            InitCalled = true;
        }

        /// <summary>
        /// Called to initialize this object.
        /// </summary>
        /// <param name="table"/>
        /// <param name="column"/>
        /// <param name="tokenValue"/>
        void IColumnTokenDescriptor.Init(Table table, Column column, string tokenValue)
        {
            this.Init(table, column, tokenValue);
        }

        /// <summary>
        /// Gets the token that this descriptor represents.
        /// </summary>
        /// <value />
        char ITokenDescriptor.Token
        {
            get { return this.Token; }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString()
        {
            return this.Token.ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param><filterpriority>2</filterpriority>
        public sealed override bool Equals(object obj)
        {
            var otherToken = obj as ColumnTokenDescriptorBase;
            if (otherToken == null) return false;

            return this.GetType() == otherToken.GetType();
        }

        /// <summary>
        /// Serves as a hash function for a particular type. Like Equals, it ignores the token's
        /// value, so equal tokens give the same hash code.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public sealed override int GetHashCode()
        {
            return this.Token.GetHashCode();
        }
    }
}
