/*
 * Holds shared table-level text pieces for code generation: an empty attribute set, empty SQL and
 * the DataContract and Flags attributes. Flags takes Int32.MaxValue as its index, the largest an
 * int allows, while DataContract takes 1.
 */
using System;

namespace NDBGen.Plugins.Descriptors.Tables.Tokens
{
    internal static class TableMetadataHelper
    {
        public static readonly string[] NoCustomAttributes = new string[0];

        public static readonly string NoSql = String.Empty;

        internal static readonly char[] ReservedTokenChars = new[] { '.', '|' };

        public static class CustomAttributes
        {
            public static readonly OrderedKeyedMetadataValue DataContractFormat = new OrderedKeyedMetadataValue(1, "DataContract", @"[DataContract(Name = ""{0}"")]");
            public static readonly OrderedKeyedMetadataValue Flags = new OrderedKeyedMetadataValue(Int32.MaxValue, "Flags", @"[Flags]");
        }
    }
}
