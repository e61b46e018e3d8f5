/*
 * Contracts for .NET code generators: column generators supply column attribute properties, and
 * column token generators supply both column attribute properties and custom attributes.
 */
using NDBGen.Descriptors.Columns;
using NDBGen.Plugins.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns
{
    internal interface IDotNetColumnCodeGenerator : IDotNetCodeGenerator
    {
        object[] GenerateColumnAttributeProperties();
    }

    internal interface IDotNetColumnTokenCodeGenerator
    {
        object[] GenerateColumnAttributeProperties();

        object[] GenerateCustomAttributes();
    }
}
