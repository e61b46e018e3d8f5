/*
 * Base for MEF export attributes on column descriptor classes. It exports the class under the
 * given contract type and, as a metadata attribute, publishes DataTypes so importers can filter
 * descriptors by data type.
 */
using System;
using System.ComponentModel.Composition;

namespace NDBGen.Descriptors.Columns
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    [MetadataAttribute]
    public abstract class ColumnMetadataAttribute : ExportAttribute
    {
        public ColumnMetadataAttribute(Type contractType, DataType dataTypes)
            : base(contractType)
        {
            this.DataTypes = dataTypes;
        }

        public DataType DataTypes { get; protected set; }
    }
}
