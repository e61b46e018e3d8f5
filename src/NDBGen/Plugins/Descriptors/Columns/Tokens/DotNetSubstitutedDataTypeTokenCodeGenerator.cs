using NDBGen.Descriptors.Columns.Tokens;
using NDBGen.Plugins.DataAccess;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Represents a .NET code generation provider for a <see cref="SubstitutedDataTypeTokenDescriptor"/>.
    /// </summary>
    [ColumnTokenCodeSnippetGenerator(typeof(SubstitutedDataTypeTokenDescriptor))]
    public sealed class DotNetSubstitutedDataTypeTokenCodeGenerator : DotNetColumnTokenCodeGeneratorBase<SubstitutedDataTypeTokenDescriptor>
    {
    }
}
