namespace NDBGen
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// One column named in a data definition's <c>|</c> line: <c>name</c>, <c>name*</c> for a
    /// lookup key, <c>name=schema.table.valueColumn(lookupColumn)</c> for a value looked up in
    /// another table, or <c>name=schema.table.valueColumn(*)</c> for one row per row of that table.
    /// </summary>
    public class ScriptedDataColumn
    {
        private static readonly Regex Definition = new Regex(@"^(?<name>[^*=]+)(?<key>\*)?(=(?<schema>[^.]+)\.(?<table>[^.]+)\.(?<value>[^(]+)\((?<lookup>[^)]+)\))?$");

        public string Name { get; private set; }
        public bool IsLookupKey { get; private set; }
        public string ReferencedTableSchema { get; private set; }
        public string ReferencedTableName { get; private set; }
        public string ReferencedTableValueColumn { get; private set; }
        public string ReferencedTableLookupColumn { get; private set; }

        public bool TriggersBulkInsert
        {
            get { return this.ReferencedTableLookupColumn == "*"; }
        }

        public bool RequiresValueLookup
        {
            get { return this.ReferencedTableLookupColumn != null && !this.TriggersBulkInsert; }
        }

        /// <summary>
        /// Keeps the name of the procedure that inserts one row per referenced row apart from the
        /// table's other procedures.
        /// </summary>
        public string BulkInsertSuffix
        {
            get { return "_each_" + this.Name; }
        }

        /// <summary>
        /// The procedure parameter that receives the lookup column's value; other columns are
        /// passed under their own name.
        /// </summary>
        public string ParameterName
        {
            get { return this.RequiresValueLookup ? this.Name + "_" + this.ReferencedTableLookupColumn : this.Name; }
        }

        /// <summary>
        /// Gets the SQL type of the value a lookup parameter receives. The value is passed as a
        /// quoted string, and the lookup's comparison converts it to the lookup column's type.
        /// </summary>
        public string GetParameterType(IEnumerable<Column> tableColumns)
        {
            return "nvarchar(max)";
        }

        public static ScriptedDataColumn Parse(string definition)
        {
            var match = Definition.Match(definition);
            if (!match.Success)
                throw new FormatException(String.Format("The data column '{0}' must be name, name* or name[*]=schema.table.valueColumn(lookupColumn or *).", definition));

            return new ScriptedDataColumn
            {
                Name = match.Groups["name"].Value.Trim(),
                IsLookupKey = match.Groups["key"].Success,
                ReferencedTableSchema = match.Groups["schema"].Success ? match.Groups["schema"].Value : null,
                ReferencedTableName = match.Groups["table"].Success ? match.Groups["table"].Value : null,
                ReferencedTableValueColumn = match.Groups["value"].Success ? match.Groups["value"].Value : null,
                ReferencedTableLookupColumn = match.Groups["lookup"].Success ? match.Groups["lookup"].Value : null
            };
        }
    }
}
