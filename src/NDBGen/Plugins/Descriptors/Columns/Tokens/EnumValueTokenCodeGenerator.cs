using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Defines a .NET code generator for the enum value column token.
    /// </summary>
    [DataAccess.ColumnTokenCodeSnippetGenerator(typeof(EnumValueTokenDescriptor))]
    public sealed class EnumValueTokenCodeGenerator
        : DotNetColumnTokenCodeGeneratorBase<EnumValueTokenDescriptor>
    {
    }
}
