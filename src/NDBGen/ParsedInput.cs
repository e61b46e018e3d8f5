using System.Collections.Generic;
using System.Linq;

namespace NDBGen
{
    /// <summary>
    /// The tables read from the schema files and the seed data grouped by data-group name.
    /// </summary>
    public class ParsedInput
    {
        public ParsedInput(IEnumerable<Table> tables, IEnumerable<IGrouping<string, ScriptedTableData>> scriptedData)
        {
            this.Tables = tables.ToArray();
            this.ScriptedData = scriptedData.ToArray();
        }

        public Table[] Tables { get; private set; }
        public IGrouping<string, ScriptedTableData>[] ScriptedData { get; private set; }
    }
}
