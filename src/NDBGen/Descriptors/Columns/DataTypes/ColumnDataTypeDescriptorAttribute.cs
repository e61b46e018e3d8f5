/*
 * Exports a class as an IColumnDataTypeDescriptor and tags it with the data types it handles as
 * MEF metadata.
 */
using System;
using System.ComponentModel.Composition;

namespace NDBGen.Descriptors.Columns.DataTypes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    [MetadataAttribute]
    public sealed class ColumnDataTypeDescriptorAttribute : ColumnMetadataAttribute
    {
        public ColumnDataTypeDescriptorAttribute(DataType dataTypes)
            : base(typeof(IColumnDataTypeDescriptor), dataTypes) { }
    }
}
