/*
 * Generates a C# enum declaration from a lookup table's scripted rows. It finds the one column
 * marked as the enum identifier and the one marked as the enum value, then requires exactly one
 * scripted data file that contains both columns. It writes an optional Flags attribute, then the
 * enum header with an integral base type taken from the value column, then one member per data
 * row. Each member name comes from that row's identifier value, and its number comes from the
 * value column.
 */
using System;
using System.Linq;
using NDBGen.Descriptors.Tables.Tokens;
using NDBGen.Plugins.DataAccess;
using System.Text.RegularExpressions;
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Tables.Tokens
{
    [TableTokenCodeGenerator(typeof(EnumTokenDescriptor))]
    public sealed class DotNetEnumTokenCodeGenerator : DotNetTableTokenCodeGeneratorBase, IAuxilliaryCodeGenerator
    {
        public void WriteAuxilliaryCode(NDBGen.Table table, NDBGen.IIndentedTextWriter writer)
        {
            var isEnum = table.CanBeRepresentedByEnum;
            // Single throws unless exactly one column carries the descriptor. Matching is on the
            // exact type, so subclasses of the descriptor are not counted.
            var identifierColumn = table.Columns.Single(c => c.Descriptors.Any(m => m.GetType() == typeof(EnumIdentifierTokenDescriptor)));
            var valueColumn = table.Columns.Single(c => c.Descriptors.Any(m => m.GetType() == typeof(EnumValueTokenDescriptor)));

            if (table.ScriptedData == null || !table.ScriptedData.Any())
                throw new InvalidOperationException(string.Format("{0}.{1} is defined as an enum, but no lookup data has been defined for it.", table.Schema, table.Name));

            // Entries are read from one file only, so a table whose rows are spread across several
            // files is rejected rather than merged.
            if (table.ScriptedData.Length > 1)
                throw new InvalidOperationException(string.Format("{0}.{1} is defined as an enum, but has data scripted in multiple files. Only one file should be used when scripting data for an enum.",
                    table.Schema, table.Name));

            var data = table.ScriptedData.Single();
            var identifierData = data.Columns.SingleOrDefault(c => c.Name == identifierColumn.Name);
            if (identifierData == null)
                throw new InvalidOperationException(string.Format("{0}.{1} is defined as an enum, but its lookup data doesn't specify identifiers",
                    table.Schema, table.Name));

            var valueData = data.Columns.SingleOrDefault(c => c.Name == valueColumn.Name);
            if (valueData == null)
                throw new InvalidOperationException(string.Format("{0}.{1} is defined as an enum, but its lookup data doesn't specify values",
                    table.Schema, table.Name));

            // These positions index into each entry's Values array, which follows the data file's
            // column order rather than the table's.
            var identifierDataIndex = data.Columns.ToList().IndexOf(identifierData);
            var valueDataIndex = data.Columns.ToList().IndexOf(valueData);

            if (table.Descriptors.Any(m => m.GetType() == typeof(FlagsEnumTokenDescriptor)))
            {
                writer.WriteLine(TableMetadataHelper.CustomAttributes.Flags);
            }

            // When the table cannot be represented by an enum, "ID" is appended to the type name.
            // The base type must be one of the four integer kinds that GetBaseType accepts.
            writer.WriteLine(string.Format("public enum {0}{2} : {1}", base.Descriptor.TableName.ToPascalCase().Depluralize(), GetBaseType(valueColumn.DataType),
                isEnum ? string.Empty : "ID"));
            writer.WriteLine("{");

            using (writer.Indent())
            {
                foreach (var entry in data.Entries)
                {
                    var name = entry.Values[identifierDataIndex].ToPascalCase();
                    // This strips runs of non-word characters and whitespace, so an identifier
                    // such as "In Progress" loses its space and any punctuation.
                    name = Regex.Replace(name, @"[\W\s]+", string.Empty);

                    writer.Write(string.Format("{0} = {1}", name, entry.Values[valueDataIndex]));
                    // A comma follows every entry except the final one, so the last member has no
                    // trailing comma.
                    if (entry != data.Entries.Last())
                        writer.Write(',');

                    writer.WriteLine();
                }
            }

            writer.WriteLine("}");
        }

        private string GetBaseType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.TinyInt:
                    return "byte";

                case DataType.SmallInt:
                    return "short";

                case DataType.Int:
                    return "int";

                case DataType.BigInt:
                    return "long";
            }
            // Any other column type, such as text, ends generation with NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
