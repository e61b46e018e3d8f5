using NDBGen.Descriptors;

namespace NDBGen.Plugins.DataAccess
{
    /// <summary>
    /// Base for generators that render one descriptor as data-access code.
    /// </summary>
    public abstract class CodeSnippetGeneratorBase<TDescriptor> : SnippetGeneratorBase<TDescriptor, DataAccessGeneratorPluginData>
        where TDescriptor : IDescriptor
    {
    }
}
