/*
 * Builds database scripts from parsed input through a plugin script generator and writes them to
 * the configured files, adding each file to a project file when one was loaded. Schema tables and
 * scripted data entries are emitted in passes. Each pass writes only the items whose foreign-key
 * targets are themselves or are already written, so referenced tables come out first. A pass that
 * writes nothing raises an exception listing what was written and what is still blocked. Drop
 * scripts are reversed into reverse dependency order, and data scripts are collected into one text
 * per data group.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using NDBGen.Configuration;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins;

namespace NDBGen
{
	public static class Database
	{
        /// <summary>
        /// Does nothing, and loads no project, when no files are configured. Each file picks its
        /// own generator by ConfigurationName. The project file is saved once, after every file has
        /// been written and referenced.
        /// </summary>
        internal static void GenerateSchema(SchemaDatabaseOutputElement config, ParsedInput parsedInput, PluginLibraries libraries)
        {
            if (config.Files.Any())
            {
                IProjectFileManager projectFiles;
                bool loadedProject;
                string projectLocation;
                ProjectManagement.LoadProjectFile(config, libraries, out projectFiles, out loadedProject, out projectLocation);

                foreach (var fileConfig in config.Files)
                {
                    
                    var scriptGenerator = libraries.DatabaseScriptGenerators.FindOne(g => g.ConfigurationName == fileConfig.Generator);
                    if (scriptGenerator == null)
                        throw new ConfigurationErrorsException(string.Format("Could not find an implementation of IDataAccessCodeGenerator named {0}", fileConfig.Generator));

                    // Init runs for each file before its scripts are generated, so the generator
                    // chosen for that file always sees the parsed input.
                    scriptGenerator.Init(parsedInput);
                    var outputFile = ProjectManagement.GetOutputFile(projectLocation, fileConfig.Path);
                    var script = GenerateSchemaScripts(fileConfig.SchemaOutputType, null, parsedInput, scriptGenerator);
                    File.WriteAllText(outputFile.FullName, script);

                    if (loadedProject)
                    {
                        // The reference uses the configured path as written, not the resolved full
                        // name of the output file.
                        projectFiles.AddFileReference(fileConfig.Path);
                    }
                }
                if (loadedProject)
                {
                    projectFiles.Save();
                }
            }
        }

        /// <summary>
        /// Returns one string of script blocks, joined by newlines, in dependency order. Empty
        /// input skips the loop and returns an empty string, even for an unsupported output type.
        /// </summary>
        public static string GenerateSchemaScripts(SchemaOutputType outputType, string prefix, ParsedInput parsedInput, IDatabaseScriptFileGenerator generator)
        {
            var tablesToWrite = parsedInput.Tables.ToList();
            var items = new List<string>(tablesToWrite.Count);

            var writtenTables = new List<Table>(tablesToWrite.Count);
            var writtenSchemas = new List<string>();

            // The int.MinValue sentinel keeps the first pass from tripping the stall check. After
            // that, the variable holds how many tables the previous pass wrote. Example: A, B
            // referencing A, and C referencing B take three passes. Two tables referencing each
            // other write nothing in pass one, so the next iteration throws.
            int lastWriteCount = int.MinValue;

            while (tablesToWrite.Any())
            {
                // The check runs at the top of the next iteration, so the message reflects the
                // state after the pass that made no progress.
                if (lastWriteCount == 0)
                {
                    var written = string.Join(Environment.NewLine + "\t", writtenTables
                        .OrderBy(table => table.Schema)
                        .ThenBy(table => table.Name)
                        .Select(table => string.Format("{0}.{1}", table.Schema, table.Name))
                        .ToArray()
                    );
                    // Recomputes each remaining table's unresolved targets as "schema.table"
                    // strings, so the message shows what blocks each table.
                    var remaining = string.Join(Environment.NewLine + "\t", tablesToWrite
                        .Select(a => new
                        {
                            table = a,
                            unresolvedDependencies = a.Columns
                                .SelectMany(c=> c.Descriptors, (c, d) => new {c, d})
                                .Select(columnDescriptor => new {column = columnDescriptor.c, descriptor = columnDescriptor.d, foreignKeyToken = columnDescriptor.d as ForeignKeyTokenDescriptor})
                                .Select(token => new {token = token, fkTable = token.foreignKeyToken != null ? new TableKey(token.foreignKeyToken.ForeignKeySchema, token.foreignKeyToken.ForeignKeyTable) : new TableKey()})
                                .Where(reference => reference.token.foreignKeyToken != null && reference.fkTable != a.Key && !writtenTables.Any(t => t.Key == reference.fkTable))
                                .Select(reference => string.Format("{0}.{1}", reference.fkTable.SchemaName, reference.fkTable.TableName))
                        })
                        .OrderBy(a => a.table.Schema)
                        .ThenBy(a => a.table.Name)
                        .Select(a => string.Format("{0}.{1} ({2})", a.table.Schema, a.table.Name, string.Join(", ", a.unresolvedDependencies.ToArray())))
                        .ToArray()
                    );

                    throw new Exception(string.Format("The remaining tables have dependencies that cannot be resolved with the available data.{0}Written Tables:{0}\t{1}{0}{0}Remaining Tables:{0}\t{2}", 
                        Environment.NewLine, written, remaining));
                }

                // A table is ready when every ForeignKeyTokenDescriptor on its columns points at
                // the table itself or at a table already in writtenTables. Non-key descriptors get
                // an empty TableKey, and the null-token test filters them out. ToArray fixes the
                // ready set before writtenTables grows later in this iteration.
                var tables = new
                {
                    schemas = tablesToWrite
                        .Select(a => new
                        {
                            table = a,
                            unresolvedDependencies = a.Columns
                                .SelectMany(c => c.Descriptors, (c, d) => new { c, d })
                                .Select(columnDescriptor => new { column = columnDescriptor.c, descriptor = columnDescriptor.d, foreignKeyToken = columnDescriptor.d as ForeignKeyTokenDescriptor })
                                .Select(token => new { token = token, fkTable = token.foreignKeyToken != null ? new TableKey(token.foreignKeyToken.ForeignKeySchema, token.foreignKeyToken.ForeignKeyTable) : new TableKey() })
                                .Where(reference => reference.token.foreignKeyToken != null && reference.fkTable != a.Key && !writtenTables.Any(t => t.Key == reference.fkTable))
                                .Select(reference => reference.fkTable)
                        })
                        .Where(a => !a.unresolvedDependencies.Any())
                        .GroupBy(a => a.table.Schema, a => a.table)
                        .ToArray()
                };

                foreach (var schema in tables.schemas)
                {
                    // A create-schema block is emitted only for Create output, and only the first
                    // time a schema has ready tables. Obliterate output therefore contains table
                    // blocks only.
                    if(outputType == SchemaOutputType.Create && !writtenSchemas.Contains(schema.Key))
                    {
                        using (var writer = new IndentedTextWriter(new MemoryStream()))
                        {
                            generator.WriteCreateSchema(schema.Key, writer);
                            items.Add(writer.ToString());
                        }
                    }

                    foreach (var table in schema)
                    {
                        using (var writer = new IndentedTextWriter(new MemoryStream()))
                        {
                            // Every block is rendered into its own writer, and the writer's text
                            // is appended to items.
                            if (outputType == SchemaOutputType.Create)
                                generator.WriteCreateTable(table, writer);
                            else if (outputType == SchemaOutputType.Obliterate)
                                generator.WriteDropTable(table, writer);
                            else
                                throw new NotSupportedException("Unsupported SchemaOutputType");

                            items.Add(writer.ToString());
                        }
                    }
                }
                // A schema name can be added again in later passes. That does no harm, because the
                // list is only queried with Contains.
                writtenSchemas.AddRange(tables.schemas.Select(s => s.Key));
                writtenTables.AddRange(tables.schemas.SelectMany(t => t));

                lastWriteCount = tables.schemas.SelectMany(t => t).Count();
                tablesToWrite.RemoveAll(t => tables.schemas.SelectMany(schema => schema).Contains(t));
            }

            // Items are in dependency order, so reversing them drops referencing tables before the
            // tables they reference. Example: A, then B referencing A, becomes drop B, then drop
            // A.
            if (outputType == SchemaOutputType.Obliterate)
                items.Reverse();

            return string.Join(Environment.NewLine, items);
        }
        /// <summary>
        /// Unlike schema output, one generator from the top-level config serves every file. All
        /// group scripts are generated once, before any file is written.
        /// </summary>
        internal static void GenerateData(DataOutputElement config, ParsedInput parsedInput, PluginLibraries libraries)
        {
            if (config.Files.Any())
            {
                IProjectFileManager projectFiles;
                bool loadedProject;
                string projectLocation;
                ProjectManagement.LoadProjectFile(config, libraries, out projectFiles, out loadedProject, out projectLocation);

                var scriptGenerator = libraries.DatabaseScriptGenerators.FindOne(g => g.ConfigurationName == config.Generator);
                if (scriptGenerator == null)
                    throw new ConfigurationErrorsException(string.Format("Could not find an implementation of IDatabaseScriptGenerator named {0}", config.Generator));

                var generatedScript = GenerateDataScripts(parsedInput, scriptGenerator);
                foreach (var fileConfig in config.Files)
                {
                    var outputFile = ProjectManagement.GetOutputFile(projectLocation, fileConfig.Path);

                    // A group with no data entries still gets its file written, empty, and still
                    // gets a project reference.
                    if(generatedScript.ContainsKey(fileConfig.Group))
                    {
                        File.WriteAllText(outputFile.FullName, generatedScript[fileConfig.Group]);
                    }
                    else
                        File.WriteAllText(outputFile.FullName, string.Empty);

                    if (loadedProject)
                    {
                        projectFiles.AddFileReference(fileConfig.Path);
                    }
                }
                if (loadedProject)
                {
                    projectFiles.Save();
                }
            }
        }
		/// <summary>
		/// Uses the same pass algorithm as GenerateSchemaScripts, but takes dependencies from each
		/// data column's referenced table. Returns the script text keyed by group. Groups with no
		/// written entries are absent.
		/// </summary>
		public static Dictionary<string, string> GenerateDataScripts(ParsedInput parsedInput, IDatabaseScriptFileGenerator generator)
		{
			// Flattening groups into entries that carry their group key lets ordering span groups.
			// An entry can wait for a table whose data comes from another group, because
			// writtenData is shared across all groups.
			var items = parsedInput.ScriptedData.SelectMany(dataGroup=>dataGroup, (dataGroup, entry) => new {Data = entry, Key = dataGroup.Key}).ToList();
            var writtenData = new List<ScriptedTableData>(items.Count);

			// Same sentinel as in schema generation. Zero after a pass means the remaining entries
			// are blocked.
			int lastWriteCount = int.MinValue;
			var generatedScript = new Dictionary<string, StringBuilder>();
			while (items.Any())
			{
				if (lastWriteCount == 0)
				{
					throw new Exception(string.Format("The remaining tables have dependencies that cannot be resolved with the available data.{0}Written Tables:{0}\t{1}{0}{0}Remaining Tables:{0}\t{2}",
						Environment.NewLine,
						string.Join(Environment.NewLine + "\t", writtenData
							.OrderBy(table => table.TableSchemaName)
							.ThenBy(table => table.TableName)
							.Select(table => string.Format("{0}.{1}", table.TableSchemaName, table.TableName))
							.ToArray()
						),
						string.Join(Environment.NewLine + "\t", items
							.Select(a => new
							{
								entry = a,
								unresolvedDependencies = a.Data.Columns
									.Select(c => new { columnData = c, foreignKeyTable = c.ReferencedTableSchema != null ? new TableKey(c.ReferencedTableSchema, c.ReferencedTableName) : new TableKey() })
									.Where(reference => reference.foreignKeyTable != default(TableKey) && reference.foreignKeyTable != a.Data.TableKey && !writtenData.Any(w => w.TableKey == reference.foreignKeyTable))
									.Select(reference => string.Format("{0}.{1}", reference.foreignKeyTable.SchemaName, reference.foreignKeyTable.TableName))
							})
							.OrderBy(a => a.entry.Data.TableSchemaName)
							.ThenBy(a => a.entry.Data.TableName)
							.Select(a => string.Format("{0}.{1} ({2})", a.entry.Data.TableSchemaName, a.entry.Data.TableName, string.Join(", ", a.unresolvedDependencies.ToArray())))
							.ToArray()
						)
					));
				}

				// Readiness is computed and materialized before writtenData changes, so entries
				// that become ready through this pass wait until the next pass.
				var data = items
					.Select(a => new
					{
						entry = a,
						unresolvedDependencies = a.Data.Columns
							.Select(c => new {columnData = c, foreignKeyTable = c.ReferencedTableSchema != null ? new TableKey(c.ReferencedTableSchema, c.ReferencedTableName) : new TableKey()})
							.Where(reference => reference.foreignKeyTable != default(TableKey) && reference.foreignKeyTable != a.Data.TableKey && !writtenData.Any(w=>w.TableKey==reference.foreignKeyTable))
							.Select(reference => reference.foreignKeyTable)
					})
					.Where(a => !a.unresolvedDependencies.Any())
					.Select(a => a.entry)
					.ToArray();

				foreach (var entry in data)
				{
					// Each group's StringBuilder is created the first time an entry from that
					// group is written.
					if(!generatedScript.ContainsKey(entry.Key))
						generatedScript.Add(entry.Key, new StringBuilder());
						
					var script = generatedScript[entry.Key];

					// The query is lazy, so the catch block re-runs it to tell the failure cases
					// apart.
					var tableQuery = parsedInput.Tables.Where(t => t.Key == entry.Data.TableKey);
					Table table;
					try
					{
						// Single throws InvalidOperationException for zero or several matches. The
						// catch turns each known cause into an InvalidDataException and rethrows
						// anything else unchanged.
						table = tableQuery.Single();
					}
					catch (InvalidOperationException ex)
					{
						if (!parsedInput.Tables.Any())
							throw new InvalidDataException("No tables were defined in the schema.");

						if (!tableQuery.Any())
							throw new InvalidDataException(string.Format("The table '{0}' was defined in the data group '{1}', but was not defined in the schema.",
								entry.Data.TableKey,
								entry.Key
							), ex);

						if (tableQuery.Count() > 1)
							throw new InvalidDataException(string.Format("The table '{0}' was defined multiple times in the schema.",
								entry.Data.TableKey
							), ex);

						throw;
					}

					// A blank line separates entries within a group. The first entry in a group
					// gets none.
					if (script.Length > 0)
						script.AppendLine();

					// The check compares counts only, so it fires only when the data lists more
					// columns than the table has. The reported names are the data columns not
					// found in the table.
					if (table.Columns.Count < entry.Data.Columns.Count())
					{
						var tableColumns = table.Columns.Select(c => c.Name);
						var missingColumns = entry.Data.Columns.Select(c => c.Name).Where(c=>!tableColumns.Contains(c));
						throw new InvalidOperationException(string.Format("The schema definition for table '{0}.{1}' contains fewer columns than data specified in data group '{2}'. Columns missing from the schema include '{3}'.",
							table.Schema,
							table.Name,
							entry.Key,
							string.Join("','", missingColumns.ToArray())
						));
					}


					Type[] nonRequiredDescriptors = new Type[] { typeof(DefaultValueTokenDescriptor), typeof(AutoGeneratedTokenDescriptor) };
					var invalidColumns = table.Columns
						.Select(c => new { c, descriptors = c.Descriptors })
						.Select(a => new { c = a.c, descriptors = a.descriptors.Select(d => new { descriptor = d, nullableToken = d as NullableTokenDescriptor }) })
						.Select(a => new { Column = a.c, descriptors = a.descriptors
							.Where(d => (
								!(!nonRequiredDescriptors.Contains(d.descriptor.GetType()) && (d.nullableToken == null || !d.nullableToken.IsActive) && a.c.DataType != DataType.Timestamp)||
								(a.c.DataType == DataType.Timestamp)
							))
							.Select(d => d.descriptor)
						})
						.Where(mc=> !mc.descriptors.Any() && !entry.Data.Columns.Any(ec => mc.Column.Name == ec.Name));

					if (invalidColumns.Any())
					{
						throw new InvalidOperationException(string.Format("The data specified for the table '{0}.{1}' in data group '{2}' does not include entries for all required columns (columns that are non-nullable, do not specify a default value, and do not otherwise autogenerate a value). The missing columns are '{3}'.",
							table.Schema,
							table.Name,
							entry.Key,
							string.Join("','", invalidColumns.Select(mc => mc.Column.Name).ToArray())
						));
					}

					// The procedure definition comes first, then a newline, then the data
					// definition. Each is rendered through a fresh writer and appended to the
					// group's script.
					using (var writer = new IndentedTextWriter(new MemoryStream()))
					{
						generator.WriteDefineProcedure(entry.Key, table, entry.Data, writer);
						script.Append(writer.ToString());
					}

					script.AppendLine();

					using (var writer = new IndentedTextWriter(new MemoryStream()))
					{
						generator.WriteDefineData(entry.Key, table, entry.Data, writer);
						script.Append(writer.ToString());
					}
				}

                // Marking these tables as written lets entries that reference them become ready in
                // the next pass.
                writtenData.AddRange(data.Select(e => e.Data));
                items.RemoveAll(data.Contains);
				lastWriteCount = data.Length;
			}

			// Converts each group's builder into its final script text.
			return generatedScript.ToDictionary(e => e.Key, e => e.Value.ToString());
		}

	}
}
