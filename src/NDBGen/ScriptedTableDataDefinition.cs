namespace NDBGen
{
    using System.Collections.Generic;

    /// <summary>
    /// The raw lines of one data definition: its <c>#schema.table</c> line, its <c>|</c> column
    /// line and its entry lines.
    /// </summary>
    public class ScriptedTableDataDefinition
    {
        public ScriptedTableDataDefinition(string sourceFilePath)
        {
            this.SourceFilePath = sourceFilePath;
        }

        public string SourceFilePath { get; private set; }
        public string TableDefLine { get; set; }
        public string ColumnDefLine { get; set; }
        public List<string> DataLines { get; set; }
    }
}
