using NDBGen.Descriptors.Tables.Tokens;

namespace NDBGen.Plugins.Descriptors.Tables.Tokens
{
    /// <summary>
    /// Defines a base class for a .NET table token code generator.
    /// </summary>
    public abstract class DotNetTableTokenCodeGeneratorBase
        : DotNetCodeGeneratorBase<ITableTokenDescriptor>, DataAccess.ITableTokenCodeSnippetGenerator
    {
    }
}
