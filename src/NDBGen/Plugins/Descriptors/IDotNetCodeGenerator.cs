/*
 * Base contract for .NET generators, each of which returns the attribute objects to emit through
 * GetAttributes.
 */
using NDBGen.Plugins.Descriptors.Tables.Tokens;
using NDBGen.Descriptors.Tables;
using NDBGen.Descriptors.Tables.Tokens;
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors
{
    public interface IDotNetCodeGenerator
    {
        object[] GetAttributes();
    }
}
