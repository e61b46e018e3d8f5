using NDBGen.Descriptors.Columns;

namespace NDBGen.Plugins.Descriptors.Columns
{
    /// <summary>
    /// Defines a base class for .NET column generators.
    /// </summary>
    public abstract class DotNetColumnCodeGeneratorBase
        : DotNetCodeGeneratorBase<IColumnDescriptor>, IDotNetColumnCodeGenerator
    {
        /// <summary>
        /// Generates any column attribute properties for the column attribute that will be generated.
        /// </summary>
        /// <returns>Any column attribute properties.</returns>
        protected virtual object[] GenerateColumnAttributeProperties()
        {
            return new object[] { };
        }

        /// <summary>
        /// Generates any custom attributes for the object.
        /// </summary>
        /// <returns>An array of attributes.</returns>
        protected override object[] GenerateCustomAttributes()
        {
            return new object[] { };
        }

        #region IDotNetCodeGenerator Members

        /// <summary>
        /// Gets an array of metadata attributes.
        /// </summary>
        /// <returns>An array of metadata attributes.</returns>
        public override object[] GetAttributes()
        {
            // Only custom attributes are returned here; column attribute properties travel
            // separately through GenerateColumnAttributeProperties and end up inside the single
            // column attribute.
            return GenerateCustomAttributes();
        }

        #endregion

        #region IDotNetColumnCodeGenerator Members

        /// <summary>
        /// Explicit implementation lets callers holding only the interface reach the protected
        /// override without making it public.
        /// </summary>
        object[] IDotNetColumnCodeGenerator.GenerateColumnAttributeProperties()
        {
            return GenerateColumnAttributeProperties();
        }

        #endregion
    }
}
