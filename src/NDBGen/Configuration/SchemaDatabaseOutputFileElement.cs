/*
 * Describes one database script output target: the generator name, the schema output type and the
 * output path, all required. It also inherits the project-related attributes of its base element.
 * Through ICollectionItemElement it supplies a composite key for collection membership.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    public class SchemaDatabaseOutputFileElement : ProjectManagedEntryConfigurationElement, ICollectionItemElement
    {
        private const string PROPNAME_GENERATOR = "generator";
        private const string PROPNAME_SCHEMAOUTPUTTYPE = "schemaOutputType";
        private const string PROPNAME_PATH = "path";

        [ConfigurationProperty(PROPNAME_GENERATOR, IsRequired = true, IsKey = true)]
        public string Generator
        {
            get { return (string)base[PROPNAME_GENERATOR]; }
            set { base[PROPNAME_GENERATOR] = value; }
        }

        [ConfigurationProperty(PROPNAME_SCHEMAOUTPUTTYPE, IsRequired = true, IsKey = true)]
        public SchemaOutputType SchemaOutputType
        {
            get { return (SchemaOutputType)base[PROPNAME_SCHEMAOUTPUTTYPE]; }
            set { base[PROPNAME_SCHEMAOUTPUTTYPE] = value; }
        }

        [ConfigurationProperty(PROPNAME_PATH, IsRequired = true, IsKey = true)]
        public string Path
        {
            get { return (string)base[PROPNAME_PATH]; }
            set { base[PROPNAME_PATH] = value; }
        }

        object ICollectionItemElement.Key
        {
            // Generator and output type are joined with no separator, then the path follows an
            // arrow. For example, generator G, type T and path P give "GT->P".
            get { return string.Format("{0}{1}->{2}", Generator, SchemaOutputType, Path); }
        }
    }
}
