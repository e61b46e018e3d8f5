/*
 * Writes database script parts: a table's procedures and data under a name prefix, schema
 * creation, and table creation and dropping. It receives the parsed input through its own Init
 * instead of through plugin data.
 */
namespace NDBGen.Plugins
{
    public interface IDatabaseScriptFileGenerator
    {
        void WriteDefineProcedure(string prefix, Table table, ScriptedTableData data, IIndentedTextWriter writer);
        void WriteDefineData(string prefix, Table table, ScriptedTableData data, IIndentedTextWriter writer);
        void WriteCreateSchema(string schemaName, IIndentedTextWriter writer);
        void WriteCreateTable(Table table, IIndentedTextWriter writer);
        void WriteDropTable(Table table, IIndentedTextWriter writer);

        void Init(ParsedInput parsedInput);
    }
}
