using System;
using System.Collections.Generic;
using System.Linq;
using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Descriptors.Columns.DataTypes;
using System.Data;

namespace NDBGen.Plugins.Descriptors.Columns.DataTypes
{
    /// <summary>
    /// Defines a code generator that can generate code for a .NET standard data type.
    /// </summary>
    [DataAccess.ColumnDataTypeCodeSnippetGenerator(typeof(StandardDataTypeDescriptor))]
    public sealed class DotNetStandardDataTypeCodeGenerator
        : DotNetColumnDataTypeCodeGeneratorBase<StandardDataTypeDescriptor>
    {
        #region Fields

        private const string TOSTRING_FORMAT = "{0}|{1}";
        private const string TOSTRING_LENGTH_FORMAT = "{0}|{1},{2}";
        private const string DBTYPE_FORMAT = "{0}"; 
        private const string DBTYPE_LENGTH_FORMAT = "{0}({1})";
        private const string DBTYPE_SCALE_FORMAT = "{0}({1},{2})";
        private const string CSHARP_PROPERTY_BODY_FORMAT = "public {0}{2} {1} {{ get; set; }}";

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the code generator.
        /// </summary>
        /// <param name="pluginData">The plugin data.</param>
        /// <param name="descriptor">The descriptor that defines the object to generator code for.</param>
        protected override void Init(IPluginData pluginData, IColumnDataTypeDescriptor descriptor)
        {
            base.Init(pluginData, descriptor);

            string dbTypeFormat;

            // Scale takes precedence over length; a column with scale gets the two-argument form,
            // for example decimal(18,2).
            if (Descriptor.Column.Scale != null)
            {
                dbTypeFormat = DBTYPE_SCALE_FORMAT;
            }
            else if (Descriptor.Column.Length != null || Descriptor.Column.DataType.IsMaxLengthType())
            {
                dbTypeFormat = DBTYPE_LENGTH_FORMAT;
            }
            else
            {
                dbTypeFormat = DBTYPE_FORMAT;
            }

            // The lowercased type name has "max" stripped, and max-length types without an
            // explicit length get "max" as the argument, so a max type becomes for example
            // varchar(max); an explicit length still wins over "max".
            DbTypeDeclaration = string.Format(dbTypeFormat, Descriptor.Column.DataType.ToString().ToLower().Replace("max", string.Empty),
                (object)Descriptor.Column.Length ?? (Descriptor.Column.DataType.IsMaxLengthType() ? "max" : string.Empty), (object)Descriptor.Column.Scale ?? string.Empty);

        }

        /// <summary>
        /// Gets the database data type declaration for use in the metadata column attribute.
        /// </summary>
        public string DbTypeDeclaration { get; private set; }

        /// <summary>
        /// Generates any column attribute properties for the column attribute that will be generated.
        /// </summary>
        /// <returns>Any column attribute properties.</returns>
        protected override object[] GenerateColumnAttributeProperties()
        {
            // Single throws unless the column carries exactly one nullable token, so every column
            // must have one.
            var nullable = Column.Descriptors.OfType<NullableTokenDescriptor>().Single();

            var attributeProperties = new List<object>(new object[]
            {
                ColumnMetadataHelper.ColumnAttribute.DbType.Format.SetArgs(
                    DbTypeDeclaration, nullable.IsActive ? string.Empty : " not"),
            });

            // Big types are excluded from update checks so their values are not compared during
            // optimistic concurrency.
            if (Descriptor.Column.DataType.IsBigType())
            {
                attributeProperties.Add(ColumnMetadataHelper.ColumnAttribute.UpdateCheck.Never);
            }

            return attributeProperties.ToArray();
        }

        /// <summary>
        /// Generates any custom attributes for the object.
        /// </summary>
        /// <returns>An array of attributes.</returns>
        protected override object[] GenerateCustomAttributes()
        {
            var attributesToGenerate = new List<object>();

            // The string length attribute is only emitted when a length is given; max-length
            // strings get none.
            if (Descriptor.Column.DataType.IsStringType() && Descriptor.Column.Length != null)
            {
                // Generate string length attribute.
                attributesToGenerate.Add(ColumnMetadataHelper.CustomAttributes.StringLengthFormat.SetArgs(
                    Descriptor.Column.Length));
            }

            return attributesToGenerate.ToArray();
        }

        /// <summary>
        /// Writes the data type property.
        /// </summary>
        protected override void WriteProperty(NDBGen.IIndentedTextWriter writer)
        {
            string cSharpTypeName = Descriptor.Column.DataType.Map().Name;

            var substitutedDataType =
                (SubstitutedDataTypeTokenDescriptor)Column.Descriptors
                    .SingleOrDefault(m => m.GetType() == typeof(SubstitutedDataTypeTokenDescriptor));

            var enumValue =
                (EnumValueTokenDescriptor)Column.Descriptors
                    .SingleOrDefault(m => m.GetType() == typeof(EnumValueTokenDescriptor));

            // A substituted data type wins over the enum mapping; the plain mapped type is used
            // only when neither token is present.
            if (substitutedDataType != null)
                cSharpTypeName = substitutedDataType.TokenValue;
            else if (enumValue != null)
            { 
                //enum should use table name.
                cSharpTypeName = Table.TypeName.ToPascalCase() + (Table.CanBeRepresentedByEnum ? string.Empty : "ID");
            }

            // With a substituted type, a trailing "_id" is dropped before Pascal-casing, so a
            // column named owner_id yields a property named from owner; the "?" suffix is added
            // only when the descriptor requires a nullable modifier.
            var property = string.Format(CSHARP_PROPERTY_BODY_FORMAT, cSharpTypeName,
                substitutedDataType == null ? Descriptor.Column.Name.ToPascalCase() : 
                   (Descriptor.Column.Name.EndsWith("_id") ? Descriptor.Column.Name.Substring(0, Descriptor.Column.Name.Length - 3) : 
                    Descriptor.Column.Name).ToPascalCase()
                , Descriptor.RequiresNullableModifier(Column.Descriptors) ? "?" : string.Empty);

            writer.WriteLine(property);
        }

        #endregion
    }
}
