using NDBGen.Descriptors.Tables.Tokens;

namespace NDBGen.Plugins.Descriptors.Tables.Tokens
{
    /// <summary>
    /// Defines a code generator that can generate .NET flags enum code for the NDBGen's built-in
    /// FlagsEnumTokenDescriptor descriptor.
    /// </summary>
    [DataAccess.TableTokenCodeGenerator(typeof(FlagsEnumTokenDescriptor))]
    public sealed class DotNetFlagsEnumTokenCodeGenerator : DotNetTableTokenCodeGeneratorBase
    {
    }
}
