using System;
using System.Linq;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Descriptors.Columns.DataTypes;

namespace NDBGen.Plugins.Descriptors.Columns.DataTypes
{
    /// <summary>
    /// Defines a code generator that can generate code for a .NET row version data type.
    /// </summary>
    [DataAccess.ColumnDataTypeCodeSnippetGenerator(typeof(RowVersionDataTypeDescriptor))]
    public sealed class DotNetRowVersionDataTypeCodeGenerator
        : DotNetColumnDataTypeCodeGeneratorBase<RowVersionDataTypeDescriptor>
    {
        #region Fields

        private const string DBTYPE_FORMAT = "timestamp";
        private const string CSHARP_PROPERTY_BODY_FORMAT = "public Byte[] {0} {{ get; set; }}";

        #endregion

        #region Methods

        /// <summary>
        /// Generates any column attribute properties for the column attribute that will be generated.
        /// </summary>
        /// <returns>Any column attribute properties.</returns>
        protected override object[] GenerateColumnAttributeProperties()
        {
            // Single throws unless exactly one nullable token exists on the column.
            var nullable = Column.Descriptors.OfType<NullableTokenDescriptor>().Single();

            // Row-version columns are marked database-generated, always synced back after writes
            // and used as the version for concurrency checks.
            return new object[]
            {
                ColumnMetadataHelper.ColumnAttribute.DbType.Format.SetArgs(
                    DBTYPE_FORMAT, nullable.IsActive ? string.Empty : " not"),
                ColumnMetadataHelper.ColumnAttribute.AutoSync.Always,
                ColumnMetadataHelper.ColumnAttribute.IsDbGenerated.True,
                ColumnMetadataHelper.ColumnAttribute.IsVersion.True,
            };
        }

        /// <summary>
        /// Writes the data type property.
        /// </summary>
        protected override void WriteProperty(NDBGen.IIndentedTextWriter writer)
        {
            // The property is always typed Byte[] regardless of column tokens, and its name is the
            // Pascal-cased column name.
            var property = string.Format(CSHARP_PROPERTY_BODY_FORMAT, Column.Name.ToPascalCase());

            writer.WriteLine(property);
        }

        #endregion
    }
}
