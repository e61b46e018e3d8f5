namespace NDBGen.Descriptors.Columns
{
    /// <summary>
    /// Base for column descriptors. Table and Column are set only through Init, so they stay null
    /// until it runs.
    /// </summary>
    public abstract class ColumnDescriptorBase : IColumnDescriptor
    {
        /// <summary>
        /// Gets the table this token is for.
        /// </summary>
        /// <value />
        public Table Table { get; private set; }

        /// <summary>
        /// Gets the column this token is for.
        /// </summary>
        /// <value />
        public Column Column { get; private set; }

        /// <summary>
        /// Initializes this token.
        /// </summary>
        protected virtual void Init(Table table, Column column)
        {
            this.Table = table;
            this.Column = column;
        }

        /// <summary>
        /// Called to initialize this object.
        /// </summary>
        /// <param name="table"/>
        /// <param name="column"/>
        void IColumnDescriptor.Init(Table table, Column column)
        {
            this.Init(table, column);
        }
    }
}
