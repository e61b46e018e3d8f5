using System;
using System.Text;
using System.Linq;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins.Database;

namespace NDBGen.Plugins
{
	/// <summary>
	/// Responsible for generating the data and schema code for a Microsoft SQL Server database.
	/// </summary>
	[DatabaseScriptGenerator("SqlServer")]
	public class SqlServerScriptGenerator : FileGeneratorBase<Database.DatabaseGeneratorPluginData>, IDatabaseScriptFileGenerator
	{
		/// <summary>
		/// Called to generate code to create a new SQL schema.
		/// </summary>
		/// <param name="schemaName">The schema to create.</param>
		/// <param name="writer">A <see cref="IIndentedTextWriter"/> instance that code will be written to.</param>
		public void WriteCreateSchema(string schemaName, IIndentedTextWriter writer)
		{
			// The existence check comes first so the script can be rerun without failing on an
			// existing schema.
			writer.WriteLine(SqlSchemaResources.SchemaIfNotExistsFormat, schemaName);
			writer.WriteLine(SqlSchemaResources.SchemaCreateFormat, schemaName);
			writer.WriteLine(SqlResources.Go);
		}

		/// <summary>
		/// Called to generate the code to create a new SQL table.
		/// </summary>
		/// <param name="table">The <see cref="Table"/> describing the table to create.</param>
		/// <param name="writer">A <see cref="IIndentedTextWriter"/> instance that code will be written to.</param>
		public void WriteCreateTable(Table table, IIndentedTextWriter writer)
		{
			writer.WriteLine(SqlSchemaResources.TableIfNotExistsFormat, table.Schema, table.Name);
			writer.WriteLine(SqlSchemaResources.TableCreateOpenFormat, table.Schema, table.Name);

			using (writer.Indent())
			{
				foreach (var column in table.Columns)
					GenerateColumn(column, writer);

				// Key columns are added as a table-level constraint after the column list, because
				// each column line ends with a comma.
				var primaryKeyColumns = table.Columns.Where(c => c.HasPrimaryKey).ToArray();

				if (primaryKeyColumns.Any())
				{
					writer.WriteLine(SqlSchemaResources.TablePKConstraintFormat, table.Name);

					using (writer.Indent())
					{
						foreach (var primaryKeyColumn in table.Columns.Where(c => c.HasPrimaryKey))
						{
							if (primaryKeyColumn != primaryKeyColumns.First())
								writer.Write(',');
							writer.WriteLine(SqlSchemaResources.TablePKColumnListFormat, primaryKeyColumn.Name);
						}
					}

					writer.WriteLine(") with (");
					using (writer.Indent())
					{
						writer.WriteLine(SqlSchemaResources.TablePKHints);
					}
					writer.WriteLine(") on [default]");
				}
			}

			writer.WriteLine(") on [default]");
			writer.WriteLine(SqlResources.Go);
		}

		internal void GenerateColumn(Column column, IIndentedTextWriter writer)
		{
			var columnDataTypeGenerator = this.GetGeneratorForDescriptor(column.DataTypeDescriptor);
			columnDataTypeGenerator.WriteSql(writer);

			var descriptorGenerators = from descriptor in column.Descriptors
									   let generator = this.GetGeneratorForDescriptor(descriptor)
									   select new { descriptor, generator };

			var snippetGenerators = descriptorGenerators.Where(c => c.generator != null).Select(c => c.generator);

			// Descriptors with no generator are skipped. The rest are written in their sort order,
			// separated by spaces.
			foreach (var snippetGenerator in snippetGenerators.SortOrdered())
			{
				if (snippetGenerator != snippetGenerators.First())
					writer.Write(' ');

				snippetGenerator.WriteSql(writer);
			}

			writer.Write(',');
			writer.WriteLine();
		}

		/// <summary>
		/// Called to generate the code to drop a table.
		/// </summary>
		/// <param name="table">The <see cref="Table"/> describing the table to drop.</param>
		/// <param name="writer">A <see cref="IIndentedTextWriter"/> instance that code will be written to.</param>
		public void WriteDropTable(Table table, IIndentedTextWriter writer)
		{
			writer.WriteLine(SqlSchemaResources.TableIfExistsFormat, table.Schema, table.Name);
			writer.WriteLine(SqlSchemaResources.TableDropFormat, table.Schema, table.Name);
			writer.WriteLine(SqlResources.Go);
		}

		/// <summary>
		/// Called to generate the code to insert or update data directly into a table.
		/// </summary>
		/// <param name="prefix">An optional prefix to use when naming procedures.</param>
		/// <param name="table">The <see cref="Table"/> describing the target table.</param>
		/// <param name="data">The <see cref="ScriptedTableData"/> that contains the statically defined data for the table.</param>
		/// <param name="writer">A <see cref="IIndentedTextWriter"/> instance that code will be written to.</param>
		public void WriteDefineData(string prefix, Table table, ScriptedTableData data, IIndentedTextWriter writer)
		{
			// no data was defined for this table, don't try to do anything
			if(data == null || !(data.Entries.Any(e => e.Values.Any())))
				return;

			// This is a left join, so a data column with no matching table column is still
			// emitted; DataType then falls back to None and Type to NVarChar, so the value is
			// quoted as a string. A lookup or bulk-insert column's value is a key of the
			// referenced table, not a value of the column's type, so its DataType is None too.
			var columnData = (from lc in data.Columns
							 join c in table.Columns on lc.Name equals c.Name into columns
							 from tableColumn in columns.DefaultIfEmpty()
							 select new
							 {
								 Name = lc.Name,
								 ParameterName = lc.ParameterName,
								 DataType = tableColumn == null || lc.ReferencedTableLookupColumn != null ? DataType.None : tableColumn.DataType,
								 TriggersBulkInsert = lc.TriggersBulkInsert,
								 BulkInsertSuffix = lc.BulkInsertSuffix,
								 RequiresValueLookup = lc.RequiresValueLookup,
								 ReferencedTableSchema = lc.ReferencedTableSchema,
								 ReferencedTableName = lc.ReferencedTableName,
								 ReferencedTableValueColumn = lc.ReferencedTableValueColumn,
								 Type = tableColumn == null ? DataType.NVarChar : tableColumn.DataType,
								 IsNullable = tableColumn != null && tableColumn.Descriptors.Any(t => t.GetType() == typeof(NullableTokenDescriptor) && ((NullableTokenDescriptor)t).IsActive)
							 }).ToArray();

			// SingleOrDefault throws if more than one column triggers a bulk insert. The suffix
			// picked here must match the one used when the procedure is named, or the exec will
			// call a procedure that does not exist.
			var bulkInsertColumn = columnData.SingleOrDefault(c => c.TriggersBulkInsert);
			var bulkInsertSuffix = bulkInsertColumn == null ? string.Empty : bulkInsertColumn.BulkInsertSuffix;

			// if we found a corresponding column, check the type. if it's a string,
			// then enclose the column value defined in quotes
			var tableValues = new String[data.Columns.Length];

			foreach (var entry in data.Entries)
			{
				// A value of "^" repeats the value given for this column in the previous
				// entry, so tableValues must persist across entries and is filled only by
				// non-caret values; after this loop it holds this entry's value for each column.
				// A caret in the first entry yields null, which is then written as the
				// empty-value default below. Entries may list fewer values than there are
				// columns; missing trailing values are treated as null in the same way.
				for (int i = 0; i < columnData.Length; i++)
				{
					var value = i < entry.Values.Length ? entry.Values[i] : null;
					if (value != "^")
						tableValues[i] = value;
				}

				// if any columns exist that need to be converted to a different type to
				// fit the stored procedure parameter, we'll start by declaring
				// the variables that will be used by the SP
				foreach (var column in columnData.Where(c => c.DataType.RequiresConvert()))
				{
					// An empty value is passed as null or its default below, so it needs no
					// variable.
					var value = tableValues[Array.IndexOf(columnData, column)];
					if (String.IsNullOrEmpty(value))
						continue;

					// Columns whose type needs conversion are declared and assigned as T-SQL
					// variables before the exec, named from the column and this entry's hash code,
					// so each entry gets its own variable names within the batch.
					writer.WriteLine(SqlDataResources.DefineDeclareVariableFormat, column.Name, entry.GetHashCode(), column.DataType.ToString().ToLower());
					writer.WriteLine(SqlDataResources.DefineSelectFormat, column.Name, entry.GetHashCode(), value, column.DataType.ToString().ToLower());
				}

				// execute the SP
				writer.Write(SqlDataResources.DefineExecSPNameFormat, table.Schema, table.Name.Depluralize(), prefix ?? string.Empty, bulkInsertSuffix);

				if(entry.Values.Length > columnData.Length)
					throw new ArgumentException(string.Format("The lookup data for {0}.{1} specifies more value indexes than columns", table.Schema, table.Name));

				int columnIndex = 0;
				for (int i = 0; i < columnData.Length; i++)
				{
					var column = columnData[i];
					var value = tableValues[i];

					// The bulk-insert column is not a procedure parameter, because its values come
					// from the referenced table, so it gets no argument. columnIndex is not
					// advanced for it, which keeps the comma placement correct.
					if (column.TriggersBulkInsert)
						continue;
					
					// Bit values are given as true/false text and written as 1 or 0. Boolean.Parse
					// throws a FormatException for any other non-empty text, such as "1" or "yes".
					if (column.Type == DataType.Bit && !String.IsNullOrEmpty(value))
					{
						var boolValue = Boolean.Parse(value);
						value = Convert.ToByte(boolValue).ToString();
					}

					// Commas are based on the count of arguments written so far, not on i, because
					// skipped columns must not leave a leading or doubled comma.
					if (columnIndex > 0)
						writer.Write(",");

					// Lookup columns are passed by their parameter name, which carries the key
					// used to find the referenced value, rather than by the column name.
					writer.Write(SqlDataResources.DefineExecSPParamFormat, column.RequiresValueLookup ? column.ParameterName : column.Name);

					//write the value of a null
					if(String.IsNullOrEmpty(value))
					{
						// if the column is nullable, default to null but if not, default to the empty string
						if(column.IsNullable)
							writer.Write("null");
						else if (column.Type.IsStringType()) 
							writer.Write("''");
						else
							writer.Write("0"); // otherwise write 0
					} 
					else 
					{
						//write the value for a column lookup name or wrap it in quotes if the value is not
						//being converted to another type
						if(!column.DataType.RequiresConvert() && (column.RequiresValueLookup || column.Type.RequiresQuotes()))
							writer.Write("'");

						// Converted columns pass the variable declared above rather than the
						// literal, so they get no quotes here; the literal was already written by
						// the select statement.
						if (column.DataType.RequiresConvert())
							writer.Write("@{0}_{1}", column.Name, entry.GetHashCode());
						else
							writer.Write(value.Replace("'", "''"));

						if(!column.DataType.RequiresConvert() && (column.RequiresValueLookup || column.Type.RequiresQuotes()))
							writer.Write("'");
					}

					columnIndex++;
				}

				// terminate the statement
				writer.Write(";");
				writer.WriteLine();
			}

			writer.WriteLine(SqlResources.Go);
		}

		/// <summary>
		/// Called to generate the stored procedure code to insert or update data
		/// to a table using a set of <see cref="Column"/> instances that
		/// describe the data being inserted or updated.
		/// </summary>
		/// <param name="prefix">An optional prefix to use when naming procedures.</param>
		/// <param name="table">The <see cref="Table"/> describing the target table.</param>
		/// <param name="data">The <see cref="ScriptedTableData"/> that contains the statically defined data for the table.</param>
		/// <param name="writer">A <see cref="IIndentedTextWriter"/> instance that code will be written to.</param>
		public void WriteDefineProcedure(string prefix, Table table, ScriptedTableData data, IIndentedTextWriter writer)
		{
			// no data was defined for this table, don't try to do anything
			if (data == null || !(data.Entries.Any(e => e.Values.Any())))
				return;

			if (table.Columns == null)
				throw new NullReferenceException(String.Format("Table.Columns was null while generating SQL define{2} procedure for {0}.{1}", table.Schema, table.Name, prefix));

			if (data.Columns == null)
				throw new NullReferenceException(String.Format("data.Columns was null while generating SQL define{2} procedure for {0}.{1}", table.Schema, table.Name, prefix));
			
			// order columns to match data column order if overridden
			var columns = from c in table.Columns
						  join lc in data.Columns on c.Name equals lc.Name into lookupColumns
						  from lc in lookupColumns.DefaultIfEmpty()
						  orderby data.Columns.ToList().IndexOf(lc)
						  select new
						  {
							  c.Name,
							  c.Length,
							  c.DataType,
							  c.Descriptors,
							  ScriptedData = lc,
							  DbType = string.Format("{0}{1}", c.DataType.ToString().Replace("Max", "(max)").ToLower(), c.Length.HasValue ? string.Format("({0}{1})", c.Length, c.Scale.HasValue ? "," + c.Scale : string.Empty) : string.Empty)
						  };
			
			var allColumns = columns.ToArray();
			// Checked before the try block so that this error is not wrapped in the generic
			// exception below.
			if (allColumns.Count(c => c.ScriptedData != null && c.ScriptedData.TriggersBulkInsert) > 1)
				throw new InvalidOperationException(string.Format("Table {0}.{1} defines multiple columns that trigger a bulk insert operation. Only one such column is allowed.", table.Schema, table.Name));

			try
			{
				// run this complicated Linq statement to locate the various columns
				// needed to process data.
				var autoGeneratedIdColumn = allColumns.SingleOrDefault(c =>
					c.Descriptors.Any(t => t.GetType() == typeof(PrimaryKeyTokenDescriptor)) &&
					c.Descriptors.Any(t => t.GetType() == typeof(AutoGeneratedTokenDescriptor)));

				var nonIdColumns = allColumns.Where(c => c.ScriptedData != null && !c.Descriptors.Any(m => m.GetType() == typeof(AutoGeneratedTokenDescriptor))).ToArray();
				var idColumns = nonIdColumns.Where(c => c.Descriptors.Any(t => t.GetType() == typeof(PrimaryKeyTokenDescriptor))).ToArray();
				var lookupSourceColumns = nonIdColumns.Where(c => c.ScriptedData != null && c.ScriptedData.IsLookupKey);
				var lookupColumns = nonIdColumns.Where(c => c != autoGeneratedIdColumn).ToArray();
				var bulkInsertTrigger = allColumns.SingleOrDefault(c => c.ScriptedData != null && c.ScriptedData.TriggersBulkInsert);
				var bulkInsertSuffix = bulkInsertTrigger == null ? string.Empty : bulkInsertTrigger.ScriptedData.BulkInsertSuffix;

				// The procedure is first created as a stub if it is missing and then altered, so
				// rerunning the script replaces the body without a drop.
				writer.WriteLine(SqlDataResources.SPIfNotExistsFormat, table.Schema, table.Name.Depluralize(), prefix ?? string.Empty, bulkInsertSuffix);
				using (writer.Indent())
					writer.WriteLine(SqlDataResources.SPStubFormat, table.Schema, table.Name.Depluralize(), prefix ?? string.Empty, bulkInsertSuffix);
				
				writer.WriteLine(SqlResources.Go);

				writer.WriteLine(SqlDataResources.SPAlterProcedureFormat, table.Schema, table.Name.Depluralize(), prefix ?? string.Empty, bulkInsertSuffix);

				using (writer.Indent())
				{
					//define the SP parameters
					foreach (var column in lookupColumns.Where(c => !c.ScriptedData.TriggersBulkInsert))
					{
						if (column.ScriptedData.RequiresValueLookup)
							writer.Write(SqlDataResources.SPParamFormat, column.ScriptedData.ParameterName, column.ScriptedData.GetParameterType(table.Columns));
						else if(!column.ScriptedData.TriggersBulkInsert)
							writer.Write(SqlDataResources.SPParamFormat, column.ScriptedData.Name, column.DbType);

						//don't write the comma after the final param in the declaration
						if (column != lookupColumns.Last(c => !c.ScriptedData.TriggersBulkInsert)) writer.Write(",");

						writer.WriteLine();
					}
				}

				writer.WriteLine(")");
				writer.WriteLine("as");
				writer.WriteLine("begin");

				using (writer.Indent())
				{
					// write the statements that retrieve the ID for columns that
					// must look it up before insertion
					foreach (var column in nonIdColumns)
					{
						this.WriteRecordLookupSql(column.ScriptedData, column.DbType, writer);
					}

					// Without an identity or a lookup key, there is nothing to decide whether a
					// row already exists, so generation stops here.
					if (autoGeneratedIdColumn == null && !lookupSourceColumns.Any())
						throw new InvalidOperationException(string.Format("The table {0}.{1} must have an auto-generated ID or the the lookup definition must specify a lookup column.", table.Schema, table.Name));

					// The existence guard is written for every single-row insert that has a lookup
					// key. With a bulk insert, the where clause below filters the source select
					// instead.
					if (bulkInsertTrigger == null && lookupSourceColumns.Any())
					{
						writer.Write("if not exists (select * from [{0}].[{1}] where", table.Schema, table.Name);
						
						foreach(var lookup in lookupSourceColumns)
						{
							if(lookup != lookupSourceColumns.First())
							{
								writer.Write(" and");
							}

							var isLookupNullable = lookup.Descriptors.Any(m => m.GetType() == typeof(NullableTokenDescriptor) && ((NullableTokenDescriptor)m).IsActive);
							if(isLookupNullable)
							{
								// A nullable key column also matches when both the stored value
								// and the parameter are null, because "=" is never true for nulls
								// in SQL.
								writer.Write(" (([{0}] is null and @{0}{1} is null) or", lookup.Name, lookup.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);
							}

							writer.Write(" [{0}] = @{0}{1}", lookup.Name, lookup.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);
							
							if (isLookupNullable)
							{
								writer.Write(")");
							}
						}
						writer.WriteLine(")");
					}

					// insert the data and set the resulting ID
					writer.Write("insert [{0}].[{1}] (", table.Schema, table.Name);
					foreach (var column in nonIdColumns)
					{
						writer.Write("[{0}]", column.Name);
						if (column != nonIdColumns.Last())
							writer.Write(",");
					}
					writer.Write(")");

					writer.WriteLine();

					if (bulkInsertTrigger == null)
					{
						// pass in the necessary values
						writer.Write("values (");
						foreach (var column in nonIdColumns)
						{
							// Lookup columns insert the "_lookup" variable that
							// WriteRecordLookupSql declares and fills, not the raw parameter.
							writer.Write("@{0}{1}", column.Name, column.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);
							if (column != nonIdColumns.Last())
								writer.Write(",");
						}
						writer.Write(");");
					}
					else
					{
						var selectValues = new StringBuilder();
						foreach (var column in lookupColumns)
						{
							if (column == bulkInsertTrigger)
							{
								// For the bulk-insert column, the value comes from a column of the
								// referenced table, so one call inserts a row for each row that
								// the select returns.
								selectValues.AppendFormat("[{0}]", column.ScriptedData.ReferencedTableValueColumn);
							}
							else
							{
								selectValues.AppendFormat("@{0}{1}", column.Name, column.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);
							}

							if (column != lookupColumns.Last())
								selectValues.AppendFormat(",");
						}

						var selectWhere = new StringBuilder();
						if (lookupSourceColumns.Any())
						{
							// The trigger column is left out of the filter because its values vary
							// per source row; filtering on a single parameter value would defeat
							// the bulk insert.
							var lookupColumnsToQuery = lookupSourceColumns.Where(c => c != bulkInsertTrigger);

							selectWhere.Append(" where");
							foreach (var lookup in lookupColumnsToQuery)
							{
								if (lookup != lookupColumnsToQuery.First())
								{
									selectWhere.Append(" and");
								}

								var isLookupNullable = lookup.Descriptors.Any(m => m.GetType() == typeof(NullableTokenDescriptor) && ((NullableTokenDescriptor)m).IsActive);
								if (isLookupNullable)
								{
									selectWhere.AppendFormat(" (([{0}] is null and @{0}{1} is null) or", lookup.Name, lookup.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);
								}

								selectWhere.AppendFormat(" [{0}] = @{0}{1}", lookup.Name, lookup.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);
								
								if (isLookupNullable)
								{
									selectWhere.AppendFormat(")");
								}
							}
						}

						this.WriteBulkInsertSelectSql(bulkInsertTrigger.ScriptedData, selectValues.ToString(), selectWhere.ToString(), table.Schema, table.Name, writer);
					}

					writer.WriteLine();

					// The update branch is written only when the "if not exists" guard was written
					// and at least one column besides the lookup keys and the key columns can be updated;
					// otherwise the else would have nothing to update or no if to attach to.
					if(bulkInsertTrigger == null && nonIdColumns.Length > 1 && lookupSourceColumns.Any() && nonIdColumns.Any(c => !lookupSourceColumns.Contains(c) && !idColumns.Contains(c)))
					{
						writer.WriteLine("else");
						using(writer.Indent())
						{
							writer.WriteLine("update [{0}].[{1}] set", table.Schema, table.Name);
							using (writer.Indent())
							{
								foreach(var column in nonIdColumns)
								{
									if(!lookupSourceColumns.Contains(column) && !idColumns.Contains(column))
									{
										writer.Write("[{0}] = @{0}{1}", column.Name, column.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);

										if(column != nonIdColumns.Last(c => !lookupSourceColumns.Contains(c) && !idColumns.Contains(c)))
											writer.Write(",");
										
										writer.WriteLine();
									}
								}
							}
							writer.Write("where");

							foreach(var lookup in lookupSourceColumns)
							{
								if(lookup != lookupSourceColumns.First())
								{
									writer.Write(" and");
								}

								var isLookupNullable = lookup.Descriptors.Any(m => m.GetType() == typeof(NullableTokenDescriptor) && ((NullableTokenDescriptor)m).IsActive);
								if(isLookupNullable)
								{
									writer.Write(" (([{0}] is null and @{0}{1} is null) or", lookup.Name, lookup.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);
								}

								writer.Write(" [{0}] = @{0}{1}", lookup.Name, lookup.ScriptedData.RequiresValueLookup ? "_lookup" : string.Empty);

								if (isLookupNullable)
								{
									writer.Write(")");
								}
							}

							writer.WriteLine(";");
						}
					}

					writer.WriteLine();

					writer.WriteLine("return 0;");
				}

				writer.WriteLine("end");
				writer.WriteLine("go");
			}
			catch (Exception ex)
			{
				// Any failure is wrapped with the table name, so the caller can tell which
				// definition caused it.
				throw new Exception(string.Format("Error generating SQL define{2} procedure for {0}.{1}", table.Schema, table.Name, prefix), ex);
			}
		}

		private void WriteBulkInsertSelectSql(ScriptedDataColumn column, string values, string where, string schemaName, string tableName, IIndentedTextWriter writer)
		{
			if (column.TriggersBulkInsert)
			{
				writer.WriteLine(SqlDataResources.SPBulkInsertSelectStatementFormat, values, column.ReferencedTableValueColumn, column.ReferencedTableSchema, column.ReferencedTableName, column.Name, schemaName, tableName, where);
			}
		}

		/// <summary>
		/// Declares the "_lookup" variable and fills it by selecting the value column from the
		/// referenced table where the lookup column equals the passed parameter. Columns that need
		/// no lookup write nothing.
		/// </summary>
		private void WriteRecordLookupSql(ScriptedDataColumn column, string dbType, IIndentedTextWriter writer)
		{
			if (column.RequiresValueLookup)
			{
				writer.WriteLine(SqlDataResources.SPDeclareLookupVariableFormat, column.Name, dbType);
				writer.WriteLine(SqlDataResources.SPLookupSelectStatementFormat, column.Name, column.ReferencedTableValueColumn, column.ReferencedTableSchema, column.ReferencedTableName, column.ReferencedTableLookupColumn, column.ParameterName);
				writer.WriteLine();
			}
		}

		#region IDatabaseScriptFileGenerator implementation
		/// <summary>
		/// Wraps the parsed input in plugin data before base initialisation, so the generator
		/// lookups used above have data to work from.
		/// </summary>
		void IDatabaseScriptFileGenerator.Init(ParsedInput parsedInput)
		{
			var pluginData = new Database.DatabaseGeneratorPluginData(parsedInput);
			base.Init(pluginData);
		}
		#endregion
	}
}
