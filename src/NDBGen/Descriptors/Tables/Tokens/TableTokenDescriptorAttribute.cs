using System;
using System.ComponentModel.Composition;

namespace NDBGen.Descriptors.Tables.Tokens
{
    /// <summary>
    /// Exports a table token descriptor under the ITableTokenDescriptor contract.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class TableTokenDescriptorAttribute : ExportAttribute
    {
        public TableTokenDescriptorAttribute()
            : base(typeof(ITableTokenDescriptor)) { }
    }
}
