using NDBGen.Descriptors;

namespace NDBGen.Plugins.Descriptors
{
    /// <summary>
    /// Defines a base class for a .NET code generator.
    /// </summary>
    public abstract class DotNetCodeGeneratorBase<TDescriptor>
        : DataAccess.CodeSnippetGeneratorBase<TDescriptor>, IDotNetCodeGenerator where TDescriptor : IDescriptor
    {
        /// <summary>
        /// Generates any custom attributes for the object.
        /// </summary>
        /// <returns>An array of attributes.</returns>
        protected virtual object[] GenerateCustomAttributes()
        {
            return new object[] { };
        }

        #region IDotNetCodeGenerator Members

        /// <summary>
        /// Gets an array of metadata attributes.
        /// </summary>
        /// <returns>An array of metadata attributes.</returns>
        public virtual object[] GetAttributes()
        {
            // GetAttributes simply forwards to GenerateCustomAttributes, so subclasses add
            // attributes by overriding that method; with no override the result is an empty array,
            // never null.
            return GenerateCustomAttributes();
        }

        #endregion
    }
}
