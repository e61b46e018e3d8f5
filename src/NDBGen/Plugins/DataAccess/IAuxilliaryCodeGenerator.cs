/*
 * Writes additional code for one table to an indented writer.
 */
using NDBGen.Descriptors.Tables.Tokens;

namespace NDBGen.Plugins.DataAccess
{
    public interface IAuxilliaryCodeGenerator
    {
        void WriteAuxilliaryCode(Table table, IIndentedTextWriter writer);
    }
}
