/*
 * Generates C# source text for a LINQ to SQL data layer: a shared partial DB class deriving from
 * DataContext, one partial DB part per schema with a Table<T> property for each table, and one
 * mapped model class per table. The base context goes to "_DB.g.cs". Each schema's context part
 * and its models go into a folder named by the Pascal-cased schema. Model attributes and property
 * text come from the per-descriptor generators that GetGeneratorForDescriptor returns. WriteModel
 * sets WasReplacedByEnum on tables that become enums and WriteContextType leaves those tables out,
 * so a schema's models must be written before its context part for that filter to take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NDBGen.Configuration;
using NDBGen.Descriptors.Tables.Tokens;
using NDBGen.Plugins;
using NDBGen.Plugins.DataAccess;
using NDBGen.Plugins.Descriptors;

namespace NDBGen.Plugins.DataAccess
{
    [DataAccessCodeGenerator("LinqToSql")]
    public class LinqToSqlDataAccessCodeGenerator : FileGeneratorBase<DataAccessGeneratorPluginData>, IDataAccessCodeFileGenerator
    {
        #region IDataAccessCodeFileGenerator Members

        bool IDataAccessCodeFileGenerator.CanGenerateContextType
        {
            get
            {
                return true;
            }
        }

        string IDataAccessCodeFileGenerator.GetBaseContextOutputFilePath(SchemaDataAccessOutputElement config)
        {
            return "_DB.g.cs";
        }

        string IDataAccessCodeFileGenerator.GetContextOutputFilePath(SchemaDataAccessOutputElement config, string schemaName)
        {
            // The schema's context part shares its folder with that schema's model files, e.g.
            // schema "sales" gives "Sales\_DB.g.cs" beside "Sales\Order.g.cs".
            return String.Format(@"{0}\_DB.g.cs", schemaName.ToPascalCase());
        }

        string IDataAccessCodeFileGenerator.GetModelOutputFilePath(SchemaDataAccessOutputElement config, Table table)
        {
            // Model files sit in the schema's folder, named by the table's type name, e.g. schema
            // "sales" and type Order give "Sales\Order.g.cs". A null table asks for the one file
            // that holds every model when separate files are off.
            if (table == null) return "_DB.g.cs";
            return String.Format(@"{0}\{1}.g.cs", table.Schema.ToPascalCase(), table.TypeName);
        }

        void IDataAccessCodeFileGenerator.WriteBaseContext(SchemaDataAccessOutputElement config, IIndentedTextWriter writer)
        {
            var nameSpace = GetRootNamespace(config);

            writer.WriteLine("using System;");
            writer.WriteLine("using System.Data;");
            writer.WriteLine("using System.Data.Linq;");
            writer.WriteLine("using System.Data.Linq.Mapping;");
            writer.WriteLine();

            writer.WriteLine("namespace {0}", nameSpace);
            writer.WriteLine("{");

            // Indent returns a disposable, and leaving the using block drops the indent level, so
            // each closing brace lines up with its opening one.
            using (writer.Indent())
            {
                // The class is partial so that the per-schema parts written by WriteContextType
                // add their Table<T> properties to this same class.
                writer.WriteLine("public partial class DB : DataContext");
                writer.WriteLine("{");

                using (writer.Indent())
                {
                    // Each of the four constructors passes its arguments straight to the matching
                    // DataContext constructor.
                    writer.WriteLine("public DB(IDbConnection connection)");
                    using (writer.Indent()) writer.WriteLine(": base(connection) { }");
                    writer.WriteLine();

                    writer.WriteLine("public DB(String fileOrServerOrConnection)");
                    using (writer.Indent()) writer.WriteLine(": base(fileOrServerOrConnection) { }");
                    writer.WriteLine();

                    writer.WriteLine("public DB(IDbConnection connection, MappingSource mapping)");
                    using (writer.Indent()) writer.WriteLine(": base(connection, mapping) { }");
                    writer.WriteLine();

                    writer.WriteLine("public DB(String fileOrServerOrConnection, MappingSource mapping)");
                    using (writer.Indent()) writer.WriteLine(": base(fileOrServerOrConnection, mapping) { }");
                }

                writer.WriteLine("}");
            }

            writer.WriteLine("}");
        }

        void IDataAccessCodeFileGenerator.WriteContextType(SchemaDataAccessOutputElement config, IEnumerable<Table> tables, IIndentedTextWriter writer)
        {
            string nameSpace = GetRootNamespace(config);
            var schemas = tables.Select(t => t.Schema).Distinct();
            // Tables from two schemas make this throw; with no tables Count is 0, the check
            // passes, and First then throws InvalidOperationException.
            if (schemas.Count() > 1) throw new ArgumentOutOfRangeException("tables", "To use this method, all tables must be in the same schema.");
            // The schema namespace, e.g. root "App" and schema "sales" give "App.Sales", is where
            // WriteModel puts the model classes; it is imported here while the DB part itself
            // stays in the root namespace.
            string rootNamespace = String.Concat(nameSpace, '.', schemas.First().ToPascalCase());

            writer.WriteLine("using System.Data.Linq;");
            writer.WriteLine("using {0};", rootNamespace);

            writer.WriteLine();
            writer.WriteLine("namespace {0}", nameSpace);
            writer.WriteLine("{");

            using (writer.Indent())
            {
                writer.WriteLine("public partial class DB");
                writer.WriteLine("{");

                using (writer.Indent())
                {
                    var nonReplacedByEnumTables = tables.Where(t => t.WasReplacedByEnum == false);

                    // Doubled braces are literal braces in the format string; a table with
                    // TypeName Order and Name "orders" yields public Table<Order> Orders { get {
                    // return this.GetTable<Order>(); } }.
                    foreach (var table in nonReplacedByEnumTables) writer.WriteLine(String.Format("public Table<{0}> {1} {{ get {{ return this.GetTable<{0}>(); }} }}", table.TypeName, table.Name.ToPascalCase()));
                }

                writer.WriteLine("}");
            }

            writer.WriteLine("}");
        }

        public void WriteModel(SchemaDataAccessOutputElement config, Table table, IIndentedTextWriter writer)
        {
            string rootNamespace = GetRootNamespace(config);

            // This matches the exact type; the result is null when the table has no enum token,
            // and SingleOrDefault throws if the table has more than one.
            var enumTokenDescriptor = (EnumTokenDescriptor)table.Descriptors.SingleOrDefault(t => t.GetType() == typeof(EnumTokenDescriptor));

            // Each descriptor's generator must implement IDotNetCodeGenerator or the cast throws;
            // the attributes of all descriptors are flattened into one sequence and passed through
            // SortOrdered.
            var tableAttributes = (from descriptor in table.Descriptors
                                   select new
                                   {
                                       descriptor = descriptor,
                                       generator = this.GetGeneratorForDescriptor(descriptor)
                                   }
                                       into c
                                       from attribute in ((IDotNetCodeGenerator)c.generator).GetAttributes()
                                       select attribute).SortOrdered();

            writer.WriteLine("using System;");
            writer.WriteLine("using System.ComponentModel.DataAnnotations;");
            writer.WriteLine("using System.Data.Linq.Mapping;");
            // Like the enum token, this matches the exact type, so the import is written only when
            // a DataContractTokenDescriptor itself is attached to the table.
            if (table.Descriptors.Any(t => t.GetType() == typeof(DataContractTokenDescriptor))) writer.WriteLine("using System.Runtime.Serialization;");
            writer.WriteLine("using System.Xml.Linq;");

            writer.WriteLine();
            writer.WriteLine("namespace " + rootNamespace + '.' + table.Schema.ToPascalCase());
            writer.WriteLine("{");

            using (writer.Indent())
            {
                // When an enum token is present, its generator, cast to IAuxilliaryCodeGenerator,
                // writes the table's auxiliary code before any class.
                if (enumTokenDescriptor != null)
                {
                    var gen = (IAuxilliaryCodeGenerator)this.GetGeneratorForDescriptor(enumTokenDescriptor);
                    gen.WriteAuxilliaryCode(table, writer);
                }

                // The mapped class is still written when the table has an enum token but
                // CanBeRepresentedByEnum is false, so such a table gets both the auxiliary code
                // and a class. Only when both checks fail is the table flagged as replaced, which
                // keeps it out of WriteContextType.
                if (enumTokenDescriptor == null || table.CanBeRepresentedByEnum == false)
                {
                    // For example, schema "sales" and name "Order" give [Table(Name =
                    // "sales.Order")]; the raw names are used here, not Pascal-cased ones.
                    writer.Write("[Table(Name = \"{0}.{1}\")]", table.Schema, table.Name);
                    writer.WriteLine();

                    foreach (var attribute in tableAttributes)
                    {
                        writer.WriteLine(attribute);
                    }

                    writer.Write("public partial class {0}", table.TypeName);
                    writer.WriteLine();

                    writer.WriteLine("{");

                    using (writer.Indent())
                    {
                        foreach (var column in table.Columns)
                        {
                            // This puts a blank line between properties but none before the first
                            // column.
                            if (column != table.Columns.First()) writer.WriteLine();

                            GenerateProperty(table, column, writer);
                        }
                    }

                    writer.WriteLine("}");
                }
                else table.WasReplacedByEnum = true;
            }

            writer.WriteLine("}");
        }

        /// <summary>
        /// Gets the rootNamespace setting with trailing dots trimmed, so that joining a schema's
        /// name to it does not produce "..".
        /// </summary>
        private static string GetRootNamespace(SchemaDataAccessOutputElement config)
        {
            return config.GetSetting("rootNamespace").TrimEnd('.');
        }

        /// <summary>
        /// Writes the code for a model property.
        /// </summary>
        /// <param name="table">A <see cref="Table"/>.</param>
        /// <param name="column">A <see cref="Column"/>.</param>
        /// <param name="writer">An <see cref="IIndentedTextWriter"/>.</param>
        private void GenerateProperty(Table table, Column column, IIndentedTextWriter writer)
        {
            // The property text comes from the generator for the column's data type descriptor,
            // which writes it straight to the writer.
            var dataTypeGenerator = this.GetGeneratorForDescriptor(column.DataTypeDescriptor);
            dataTypeGenerator.WriteProperty(writer);
        }
        #endregion
    }
}
