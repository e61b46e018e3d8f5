using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Defines a .NET code generator for the enum identifier column token.
    /// </summary>
    [DataAccess.ColumnTokenCodeSnippetGenerator(typeof(EnumIdentifierTokenDescriptor))]
    public sealed class DotNetEnumIdentifierTokenCodeGenerator
        : DotNetColumnTokenCodeGeneratorBase<EnumIdentifierTokenDescriptor>
    {
    }
}
