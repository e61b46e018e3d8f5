namespace NDBGen
{
    using System.Collections.Generic;
    using System.Linq;
    using NDBGen.Descriptors.Columns.Tokens;
    using NDBGen.Descriptors.Tables.Tokens;

    /// <summary>
    /// One table of the schema file: a first line <c>name[|table tokens]</c> followed by one line
    /// per column.
    /// </summary>
    public sealed class Table
    {
        public Table(string input, string schema)
        {
            this.Input = input;
            this.Schema = schema.Trim();
            this.Columns = new List<Column>();
            this.Descriptors = new ITableTokenDescriptor[0];
            this.ScriptedData = new ScriptedTableData[0];
        }

        public string Input { get; private set; }
        public string Schema { get; private set; }
        public string Name { get; private set; }
        public TableKey Key { get { return new TableKey(this.Schema, this.Name); } }
        public List<Column> Columns { get; private set; }
        public ITableTokenDescriptor[] Descriptors { get; private set; }

        /// <summary>
        /// This table's data definitions from every data group.
        /// </summary>
        public ScriptedTableData[] ScriptedData { get; private set; }

        /// <summary>
        /// The singular, Pascal-cased name of the type generated for this table.
        /// </summary>
        public string TypeName { get { return this.Name.Depluralize().ToPascalCase(); } }

        /// <summary>
        /// True for an enum table whose columns are all enum identifier or enum value columns.
        /// </summary>
        public bool CanBeRepresentedByEnum
        {
            get
            {
                return this.Descriptors.OfType<EnumTokenDescriptor>().Any()
                    && this.Columns.All(c => c.Descriptors.Any(d => d is EnumIdentifierTokenDescriptor || d is EnumValueTokenDescriptor));
            }
        }

        public bool WasReplacedByEnum { get; set; }

        public Table Parse(IGrouping<string, ScriptedTableData>[] scriptedData)
        {
            var lines = this.Input.GetLines();
            var definition = lines[0].Trim().Split('|');
            this.Name = definition[0];

            if (definition.Length > 1)
            {
                var library = new ExportLibrary<ITableTokenDescriptor>(PluginLibraries.Catalog);
                this.Descriptors = definition[1]
                    .Select(token => library.Exports.FirstOrDefault(d => d.Token == token))
                    .Where(descriptor => descriptor != null)
                    .ToArray();
                foreach (var descriptor in this.Descriptors)
                    descriptor.Init(this.Name);
            }

            foreach (var line in lines.Skip(1))
                this.Columns.Add(new Column(this, line).Parse());

            if (scriptedData != null)
                this.ScriptedData = scriptedData.SelectMany(group => group).Where(data => data.TableKey == this.Key).ToArray();

            return this;
        }
    }
}
