/*
 * Groups the output settings into a schema branch and a data branch. Both are optional, and
 * Program.Main passes each one to its generator.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// The outputs built from the schema and those built from the seed data.
    /// </summary>
    public class OutputElement : ConfigurationElement
    {
        private const string PROPNAME_SCHEMA = "schema";
        private const string PROPNAME_DATA = "data";

        /// <summary>
        /// Program passes its DataAccess part to data-access generation and its Database part to
        /// schema script generation.
        /// </summary>
        [ConfigurationProperty(PROPNAME_SCHEMA, IsRequired = false)]
        public SchemaOutputElement Schema
        {
            get { return (SchemaOutputElement)base[PROPNAME_SCHEMA]; }
            set { base[PROPNAME_SCHEMA] = value; }
        }

        /// <summary>
        /// Passed as a whole to Database.GenerateData, which writes the seed-data scripts.
        /// </summary>
        [ConfigurationProperty(PROPNAME_DATA, IsRequired = false)]
        public DataOutputElement Data
        {
            get { return (DataOutputElement)base[PROPNAME_DATA]; }
            set { base[PROPNAME_DATA] = value; }
        }
    }
}
