using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins
{
    /// <summary>
    /// A generator of the snippet for one column token, whatever the output.
    /// </summary>
    public interface IColumnTokenSnippetGenerator : IGenerator<IColumnTokenDescriptor>
    {
    }
}
