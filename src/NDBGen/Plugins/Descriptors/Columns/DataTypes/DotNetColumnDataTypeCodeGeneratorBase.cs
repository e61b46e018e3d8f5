using System.Linq;
using NDBGen.Descriptors.Columns.DataTypes;

namespace NDBGen.Plugins.Descriptors.Columns.DataTypes
{
    /// <summary>
    /// Defines a base class for code generation of a data type as a variable and attributes.
    /// </summary>
    public abstract class DotNetColumnDataTypeCodeGeneratorBase<T>
        : DotNetColumnCodeGeneratorBase, DataAccess.IColumnDataTypeCodeSnippetGenerator
        where T : IColumnDataTypeDescriptor
    {
        #region Properties

        /// <summary>
        /// Gets the table that the column with the data type is part of.
        /// </summary>
        protected Table Table { get; private set; }

        /// <summary>
        /// Gets the column that the data type is for.
        /// </summary>
        protected Column Column { get; private set; }

        /// <summary>
        /// Gets the column data type descriptor.
        /// </summary>
        protected new T Descriptor
        {
            get { return (T)base.Descriptor; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the data type property.
        /// </summary>
        /// <param name="writer">The text writer to write the property to.</param>
        protected abstract void WriteProperty(NDBGen.IIndentedTextWriter writer);

        /// <summary>
        /// Writes the metadata attributes onto the column data type property.
        /// </summary>
        /// <param name="writer">The text writer to write the attributes to.</param>
        protected virtual void WriteAttributes(NDBGen.IIndentedTextWriter writer)
        {
            var attributes = GetAttributes();
            // Every column descriptor must resolve to a generator implementing
            // IDotNetColumnCodeGenerator, otherwise the cast throws; tokens are visited in their
            // sorted order.
            var tokenGenerators = Column.Descriptors
                .SortOrdered().Select(token => (IDotNetColumnCodeGenerator)DataAccess.DataAccessPluginDataExtensions.GetGeneratorForDescriptor(this, token)).ToArray();

            var tokenDescriptorAttributes = tokenGenerators.SelectMany(tokenGenerator => tokenGenerator.GetAttributes(),
                (tokenGenerator, attribute) => attribute);

            // Union removes duplicates, so a property produced both by a token generator and by
            // this data type appears once in the column attribute.
            var tokenDescriptorAttributeProperties = tokenGenerators
                .SelectMany(tokenGenerator => tokenGenerator.GenerateColumnAttributeProperties(),
                (tokenGenerator, attributeProperty) => attributeProperty).Union(GenerateColumnAttributeProperties());

            // Attributes are deduplicated by Union and then sorted, so the output order does not
            // depend on which generator produced them.
            foreach (var attribute in attributes.Union(tokenDescriptorAttributes).SortOrdered())
            {
                writer.WriteLine(attribute);
            }

            // All gathered properties are folded into one column attribute written after the other
            // attributes.
            var columnAttribute = ColumnMetadataHelper.CreateColumnAttribute(Descriptor.Column.Name, tokenDescriptorAttributeProperties.ToArray());
            
            writer.WriteLine(columnAttribute);
        }
        
        #endregion

        #region IColumnDataTypeCodeSnippetGenerator Members
        
        void DataAccess.IColumnDataTypeCodeSnippetGenerator.WriteProperty(IIndentedTextWriter writer)
        {
            // Attributes must be written before the property so they sit directly above the
            // declaration they decorate.
            WriteAttributes(writer);
            WriteProperty(writer);
        }

        #endregion

        #region CodeSnippetGeneratorBase Members

        /// <summary>
        /// Initializes the code generator.
        /// </summary>
        /// <param name="pluginData">The plugin data.</param>
        /// <param name="descriptor">The descriptor that defines the object to generator code for.</param>
        protected virtual void Init(IPluginData pluginData, IColumnDataTypeDescriptor descriptor)
        {
            // Column and Table are only set here, so they are null until Init has run.
            base.Init(pluginData, descriptor);
            Column = descriptor.Column;
            Table = descriptor.Table;
        }

        void IGenerator<IColumnDataTypeDescriptor>.Init(IPluginData pluginData, IColumnDataTypeDescriptor descriptor)
        {
            Init(pluginData, descriptor);
        }

        #endregion
    }
}
