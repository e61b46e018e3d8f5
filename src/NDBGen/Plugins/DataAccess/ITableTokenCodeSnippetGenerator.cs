using NDBGen.Descriptors.Tables.Tokens;

namespace NDBGen.Plugins.DataAccess
{
    /// <summary>
    /// A generator of the code for one table token.
    /// </summary>
    public interface ITableTokenCodeSnippetGenerator : IGenerator<ITableTokenDescriptor>
    {
    }
}
