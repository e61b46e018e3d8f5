using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Defines a .NET code generator for the identity declaration column token.
    /// </summary>
    [DataAccess.ColumnTokenCodeSnippetGenerator(typeof(IdentityDeclarationTokenDescriptor))]
    public sealed class DotNetIdentityDeclarationCodeGenerator
        : DotNetColumnTokenCodeGeneratorBase<IdentityDeclarationTokenDescriptor>
    {
    }
}
