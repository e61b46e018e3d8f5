namespace NDBGen.Plugins.DataAccess
{
    /// <summary>
    /// A generator of the code for one column token.
    /// </summary>
    public interface IColumnTokenCodeSnippetGenerator : IColumnTokenSnippetGenerator
    {
    }
}
