/*
 * Turns one raw data definition into a table key, parsed columns and parsed entries. Parse splits
 * the #schema.table line and parses each cell of the | column line. It then hands every data line,
 * with those columns and the source path, to ScriptedDataEntry.Parse.
 */
namespace NDBGen
{
    using System;
    using System.Linq;

    /// <summary>
    /// The seed data that one data definition gives for one table.
    /// </summary>
    public class ScriptedTableData
    {
        public string TableSchemaName { get; private set; }
        public string TableName { get; private set; }
        /// <summary>
        /// Built anew on each read. Two keys from the same names compare equal through TableKey's
        /// ==, which Table.Parse uses to pick out its own data.
        /// </summary>
        public TableKey TableKey { get { return new TableKey(this.TableSchemaName, this.TableName); } }
        public ScriptedDataColumn[] Columns { get; private set; }
        public ScriptedDataEntry[] Entries { get; private set; }

        public static ScriptedTableData Parse(ScriptedTableDataDefinition definition)
        {
            // '#dbo.users' gives [dbo, users]. '#users' or '#a.b.c' give a count other than two
            // and are refused.
            var tableName = definition.TableDefLine.Trim().TrimStart('#').Split('.');
            if (tableName.Length != 2)
                throw new ArgumentException(String.Format("{0} must name its table as #schema.table", definition.TableDefLine));

            // Substring(1) drops the leading '|'. Empty cells from doubled or trailing bars are
            // skipped.
            var columns = definition.ColumnDefLine.Trim().Substring(1)
                .Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(column => ScriptedDataColumn.Parse(column.Trim()))
                .ToArray();

            return new ScriptedTableData
            {
                TableSchemaName = tableName[0],
                TableName = tableName[1],
                Columns = columns,
                Entries = definition.DataLines.Select(line => ScriptedDataEntry.Parse(definition.SourceFilePath, columns, line)).ToArray()
            };
        }
    }
}
