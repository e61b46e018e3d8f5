using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Defines a base class for .NET column token code generators.
    /// </summary>
    public abstract class DotNetColumnTokenCodeGeneratorBase<T>
        : DotNetColumnCodeGeneratorBase, DataAccess.IColumnTokenCodeSnippetGenerator
        where T : IColumnTokenDescriptor
    {
        #region Properties

        /// <summary>
        /// Gets the column token descriptor.
        /// </summary>
        protected new T Descriptor
        {
            get { return (T)base.Descriptor; }
        }

        #endregion

        #region IGenerator Members

        void IGenerator<IColumnTokenDescriptor>.Init(IPluginData pluginData, IColumnTokenDescriptor descriptor)
        {
            base.Init(pluginData, descriptor);
        }

        #endregion
    }
}
