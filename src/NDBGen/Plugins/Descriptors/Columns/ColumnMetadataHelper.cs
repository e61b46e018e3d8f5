/*
 * Supplies shared text for column code generators: empty results for generators with nothing to
 * add, a keyed value for each option of the LINQ to SQL Column attribute and for extra property
 * attributes, and CreateColumnAttribute, which joins a column name and the chosen options into one
 * attribute. Each OrderedKeyedMetadataValue carries an index, a key and a text. The Column options
 * take indexes 0 to 6 in the order DbType, CanBeNull, AutoSync, IsDbGenerated, IsPrimaryKey,
 * IsVersion, UpdateCheck, and CreateColumnAttribute runs the options through SortOrdered before
 * writing them.
 */
using System;
using System.Text;

namespace NDBGen.Plugins.Descriptors.Columns
{
    internal static class ColumnMetadataHelper
    {
        /// <summary>
        /// These shared empty arrays are returned by generators that add nothing, e.g. the nullable
        /// generator when its token has a value.
        /// </summary>
        public static readonly string[] NoCustomAttributes = new string[0];

        public static readonly string[] NoColumnAttributeDeclarations = new string[0];

        public static readonly string NoSql = String.Empty;

        internal static readonly char[] ReservedTokenChars = new[] { '.' };

        /// <summary>
        /// Starts from the column name, appends ", " and each option's string form, then closes the
        /// attribute; with no options, column "Id" gives [Column(Name = "Id")].
        /// </summary>
        public static string CreateColumnAttribute(string columnName, params object[] properties)
        {
            var sb = new StringBuilder(String.Format(@"[Column(Name = ""{0}""", columnName));
            foreach (var property in properties.SortOrdered())
            {
                sb.Append(", ");
                sb.Append(property);
            }
            sb.Append(")]");

            return sb.ToString();
        }

        public static class ColumnAttribute
        {
            public static class DbType
            {
                private const int INDEX = 0;
                private const string KEY = "DbType";

                /// <summary>
                /// The two placeholders sit back to back before " null", so the second value
                /// carries its own leading space, e.g. "Int" and " NOT" give DbType = "Int NOT
                /// null".
                /// </summary>
                public static readonly OrderedKeyedMetadataValue Format = new OrderedKeyedMetadataValue(INDEX, KEY, @"DbType = ""{0}{1} null""");
            }

            /// <summary>
            /// True and False share INDEX and KEY and differ only in their text; the other nested
            /// classes group their values the same way.
            /// </summary>
            public static class CanBeNull
            {
                private const int INDEX = 1;
                private const string KEY = "CanBeNull";

                public static readonly OrderedKeyedMetadataValue True = new OrderedKeyedMetadataValue(INDEX, KEY, "CanBeNull = true");
                public static readonly OrderedKeyedMetadataValue False = new OrderedKeyedMetadataValue(INDEX, KEY, "CanBeNull = false");
            }

            public static class AutoSync
            {
                private const int INDEX = 2;
                private const string KEY = "AutoSync";

                public static readonly OrderedKeyedMetadataValue OnInsert = new OrderedKeyedMetadataValue(INDEX, KEY, "AutoSync = AutoSync.OnInsert");
                public static readonly OrderedKeyedMetadataValue Always = new OrderedKeyedMetadataValue(INDEX, KEY, "AutoSync = AutoSync.Always");
                public static readonly OrderedKeyedMetadataValue Never = new OrderedKeyedMetadataValue(INDEX, KEY, "AutoSync = AutoSync.Never");
                public static readonly OrderedKeyedMetadataValue OnUpdate = new OrderedKeyedMetadataValue(INDEX, KEY, "AutoSync = AutoSync.OnUpdate");
            }

            public static class IsDbGenerated
            {
                private const int INDEX = 3;
                private const string KEY = "IsDbGenerated";

                public static readonly OrderedKeyedMetadataValue True = new OrderedKeyedMetadataValue(INDEX, KEY, "IsDbGenerated = true");
                public static readonly OrderedKeyedMetadataValue False = new OrderedKeyedMetadataValue(INDEX, KEY, "IsDbGenerated = false");
            }

            public static class IsPrimaryKey
            {
                private const int INDEX = 4;
                private const string KEY = "IsPrimaryKey";

                public static readonly OrderedKeyedMetadataValue True = new OrderedKeyedMetadataValue(INDEX, KEY, "IsPrimaryKey = true");
                public static readonly OrderedKeyedMetadataValue False = new OrderedKeyedMetadataValue(INDEX, KEY, "IsPrimaryKey = false");
            }

            public static class IsVersion
            {
                private const int INDEX = 5;
                private const string KEY = "IsVersion";

                public static readonly OrderedKeyedMetadataValue True = new OrderedKeyedMetadataValue(INDEX, KEY, "IsVersion = true");
                public static readonly OrderedKeyedMetadataValue False = new OrderedKeyedMetadataValue(INDEX, KEY, "IsVersion = false");
            }

            public static class UpdateCheck
            {
                private const int INDEX = 6;
                private const string KEY = "UpdateCheck";

                public static readonly OrderedKeyedMetadataValue Always = new OrderedKeyedMetadataValue(INDEX, KEY, "UpdateCheck = UpdateCheck.Always");
                public static readonly OrderedKeyedMetadataValue Never = new OrderedKeyedMetadataValue(INDEX, KEY, "UpdateCheck = UpdateCheck.Never");
            }
        }

        /// <summary>
        /// Required and StringLength share index 0, DataMember is 1, ForeignKeyFor 2 and
        /// LookupKeyMember 3. StringLength takes the length in {0}, DataMember takes the name, and
        /// ForeignKeyFor takes a type in {0} and a member name in {1}.
        /// </summary>
        public static class CustomAttributes
        {
            public static readonly OrderedKeyedMetadataValue Required = new OrderedKeyedMetadataValue(0, "Required", "[Required]");
            public static readonly OrderedKeyedMetadataValue StringLengthFormat = new OrderedKeyedMetadataValue(0, "StringLength", @"[StringLength({0})]");
            public static readonly OrderedKeyedMetadataValue DataMemberFormat = new OrderedKeyedMetadataValue(1, "DataMember", @"[DataMember(Name = ""{0}"")]");
            public static readonly OrderedKeyedMetadataValue ForeignKeyForFormat = new OrderedKeyedMetadataValue(2, "ForeignKeyFor", @"[ForeignKeyFor(typeof({0}), ""{1}"")]");
            public static readonly OrderedKeyedMetadataValue LookupKeyMember = new OrderedKeyedMetadataValue(3, "LookupKeyMember", @"[LookupKeyMember]");
        }
    }
}
