/*
 * A file generator for data access code, driven by a schema output configuration element. It
 * writes a base context, a context type over a set of tables, and one model per table, and it
 * gives the output file path for each of these.
 */
using System.Collections.Generic;
using NDBGen.Configuration;

namespace NDBGen.Plugins.DataAccess
{
    public interface IDataAccessCodeFileGenerator : IFileGenerator<DataAccessGeneratorPluginData>
    {
        void WriteBaseContext(SchemaDataAccessOutputElement config, IIndentedTextWriter writer);
        void WriteContextType(SchemaDataAccessOutputElement config, IEnumerable<Table> tables, IIndentedTextWriter writer);
        void WriteModel(SchemaDataAccessOutputElement config, Table table, IIndentedTextWriter writer);
        string GetBaseContextOutputFilePath(SchemaDataAccessOutputElement config);
        string GetModelOutputFilePath(SchemaDataAccessOutputElement config, Table table);
        /// <summary>
        /// Context paths are keyed by schema name, while model paths take the table itself.
        /// </summary>
        string GetContextOutputFilePath(SchemaDataAccessOutputElement config, string schemaName);
        bool CanGenerateContextType { get; }
    }
}
