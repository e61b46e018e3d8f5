/*
 * Exports a class as an IColumnTokenDescriptor with metadata: the data types it applies to,
 * whether the token carries a value, and which other types trigger it.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace NDBGen.Descriptors.Columns.Tokens
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    [MetadataAttribute]
    public sealed class ColumnTokenDescriptorAttribute : ColumnMetadataAttribute
    {
        /// <summary>
        /// Without a data type argument, the token applies to DataType.All.
        /// </summary>
        public ColumnTokenDescriptorAttribute(params Type[] triggeredByTypes)
            : this(DataType.All, triggeredByTypes) { }

        public ColumnTokenDescriptorAttribute(DataType dataTypes, params Type[] triggeredByTypes)
            : base(typeof(IColumnTokenDescriptor), dataTypes)
        {
            this.TriggeredByTypes = triggeredByTypes;
            // A token counts as triggered only when at least one triggering type is given. A null
            // or empty array leaves IsTriggered false, though its public setter can still change
            // it.
            this.IsTriggered = (triggeredByTypes != null && triggeredByTypes.Length > 0);
        }

        public bool HasValue { get; set; }
        public bool GeneratesWhenNotPresent { get; set; }
        public bool IsTriggered { get; set; }
        public Type[] TriggeredByTypes { get; set; }
    }
}
