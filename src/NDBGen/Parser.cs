/*
 * Reads the input text files into tables and scripted row data. Parse first reads every configured
 * data source and groups the resulting definitions by the name of the source group they came from.
 * It then reads every schema source and hands those groups to each table as it is parsed. Source
 * paths are resolved relative to the project directory rather than a bin output folder, and both
 * kinds of text are split into blocks before ScriptedTableData and Table do the detailed parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NDBGen.Configuration;

namespace NDBGen
{
    public class Parser
    {
        private List<ScriptedTableData> ScriptedData { get; set; }
        private List<Table> Tables { get; set; }

        public static readonly string[] TAB_STRINGS = new[] {"\t", "    "};

        public Parser()
        {
            this.ScriptedData = new List<ScriptedTableData>();
            this.Tables = new List<Table>();
        }

        public ParsedInput Parse(InputElement config)
        {
            // Data is parsed before the schema because each table's Parse receives these groups.
            // All sources under one group name are merged into a single grouping, in file order.
            var data = (from sourceGroup in config.Data
                from source in sourceGroup
                    select new { sourceGroup, source }
                    into groupSource
                    select new
                    {
                        groupSource,
                        entries = ParseScriptedData(FindSourceFile(groupSource.source.Path)),
                    }into parsedSource
                   from entry in parsedSource.entries
                   select new { parsedSource, entry })
                   .GroupBy(a => a.parsedSource.groupSource.sourceGroup.Name, a => a.entry)
                   .ToArray();
            
            // Tables from every schema source are flattened into one array, in source order.
            var tables = (from source in config.Schema
                         select new
                                    {
                                        source,
                                        entries = Parser.ParseTables(Parser.FindSourceFile(source.Path), data),
                                    }
                         into parsedSource
                         from entry in parsedSource.entries
                         select entry)
                         .ToArray();

            return new ParsedInput(tables, data);
        }

        public static FileInfo FindSourceFile(string path)
        {
            var currentDir = new DirectoryInfo(Environment.CurrentDirectory);
            DirectoryInfo workingDir;

            // When running from a folder such as C:\App\bin\Debug, the parent is named bin, so
            // paths resolve against C:\App; elsewhere they resolve against the current directory.
            // Path.Combine returns an absolute path unchanged.
            if (currentDir.Parent.Name == "bin")
                workingDir = currentDir.Parent.Parent;
            else
                workingDir = currentDir;

            return new FileInfo(Path.Combine(workingDir.FullName, path));
        }

        internal static List<ScriptedTableData> ParseScriptedData(FileInfo input)
        {
            var data = File.ReadAllText(input.FullName);
            return ParseScriptedData(input.FullName, data);
        }

        internal static List<ScriptedTableData> ParseScriptedData(string path, string s)
        {
            // gather list of definitions
            // GetLines splits on "\n" whatever the platform's newline and drops blank lines; lines
            // starting with "-" are dropped too, so neither ever starts, ends or joins a definition.
            var lines = s.GetLines();
            var linesQueue = new Queue<string>(lines.Where(line => !line.StartsWith("-")));
            var definitionText = new List<ScriptedTableDataDefinition>();
            ScriptedTableDataDefinition current = null;
            while (linesQueue.Any())
            {
                var line = linesQueue.Dequeue();
                // A '#' line closes the definition in progress and starts a new one. Later '|' and
                // other lines attach to it, and a second '|' line replaces the first.
                if (line.StartsWith("#"))
                {
                    if (current != null)
                        definitionText.Add(current);
                    current = new ScriptedTableDataDefinition(path) {TableDefLine = line, DataLines = new List<string>()};
                }
                else if (line.StartsWith("|"))
                    current.ColumnDefLine = line;
                else
                    current.DataLines.Add(line);
            }
            // The last definition is saved once every line is read, whether or not it has data lines.
            if (current != null)
                definitionText.Add(current);
            
            // make sure there are no null column lines
            var missingColumnDefLine = definitionText.FirstOrDefault(d => String.IsNullOrEmpty(d.ColumnDefLine));
            // Only the first definition that lacks a column line is reported.
            if (missingColumnDefLine != null)
                throw new ArgumentException(String.Format("{0} is missing its column definition line", missingColumnDefLine.TableDefLine));

            // parse lines into actual data
            return definitionText.Select(d => ScriptedTableData.Parse(d)).ToList();
        }

        internal static List<Table> ParseTables(string s)
        {
            return ParseTables(s, null);
        }

        internal static List<Table> ParseTables(FileInfo input, IGrouping<string, ScriptedTableData>[] scriptedData)
        {
            var content = File.ReadAllText(input.FullName);
            return ParseTables(content, scriptedData);
        }

        internal static List<Table> ParseTables(string content, IGrouping<string, ScriptedTableData>[] scriptedData)
        {
            var tables = new List<Table>();

            // each item is separated by
            // [schema name]
            // [table name]
            // [any number of tabb'd field def lines]
            var items = content.Chop();
            foreach (var item in items)
            {
                var lines = item.GetLines();
                // The first line of each item is the schema name shared by every table in it; the
                // remaining lines are joined and split again into one block per table.
                var outerSchema = lines.First();
                lines.RemoveAt(0);
                var tableBlocks = lines.CombineLines().Chop();
                foreach (var tableBlock in tableBlocks)
                {
                    var table = new Table(tableBlock, outerSchema);
                    // scriptedData is null when this is reached through ParseTables(string), so
                    // Table.Parse then receives null.
                    table.Parse(scriptedData);
                    tables.Add(table);
                }
            }
            return tables;
        }
    }
}
