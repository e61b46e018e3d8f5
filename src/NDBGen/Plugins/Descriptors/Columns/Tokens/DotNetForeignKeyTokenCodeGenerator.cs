/*
 * Turns a foreign-key token on a column into a custom attribute naming the referenced class and
 * column, after finding the referenced table in the parsed input by schema and table name.
 */
using System;
using System.Linq;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Descriptors.Tables.Tokens;
using NDBGen.Plugins.DataAccess;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens {
    [ColumnTokenCodeSnippetGenerator(typeof(NDBGen.Descriptors.Columns.Tokens.ForeignKeyTokenDescriptor))]
    public sealed class DotNetForeignKeyTokenCodeGenerator : DotNetColumnTokenCodeGeneratorBase<NDBGen.Descriptors.Columns.Tokens.ForeignKeyTokenDescriptor> {
        protected override object[] GenerateCustomAttributes() {
            TableKey fkTableKey = new TableKey(Descriptor.ForeignKeySchema, Descriptor.ForeignKeyTable);
            // SingleOrDefault returns null when no table has this key and throws if more than one
            // does; the null case becomes the exception below.
            Table fkTable = base.ParsedInput.Tables.SingleOrDefault(t => t.Key == fkTableKey);
            if (fkTable == null)
                throw new Exception(String.Format("Could not find the table referenced by the key {0}", fkTableKey));
			
            // A referenced table that carries an enum token gets no foreign-key attribute; the
            // type check is exact, so subclasses of EnumTokenDescriptor do not count.
            bool isEnum = fkTable.Descriptors.Any(t => t.GetType() == typeof(EnumTokenDescriptor));
            if (isEnum)
                return ColumnMetadataHelper.NoCustomAttributes;
            // The first format argument joins the Pascal-cased schema and the depluralized,
            // Pascal-cased table with a dot; the second is the Pascal-cased referenced column.
            return new object[] { String.Format(ColumnMetadataHelper.CustomAttributes.ForeignKeyForFormat, String.Format("{0}.{1}", Descriptor.ForeignKeySchema.ToPascalCase(), Descriptor.ForeignKeyTable.Depluralize().ToPascalCase()), Descriptor.ForeignKeyColumn.ToPascalCase()) };
        }
    }
}
