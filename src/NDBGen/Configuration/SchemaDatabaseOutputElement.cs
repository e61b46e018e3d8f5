/*
 * Configures the database scripts built from the schema. The project placement comes from the
 * inherited base element, and an optional collection lists the individual script files.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// The database scripts written from the schema.
    /// </summary>
    public class SchemaDatabaseOutputElement : ProjectManagedEntryConfigurationElement
    {
        private const string PROPNAME_FILES = "files";

        /// <summary>
        /// Optional. The collection keys each file element by its own Key, so listed entries must
        /// differ by that key.
        /// </summary>
        [ConfigurationProperty(PROPNAME_FILES, IsRequired = false),
        ConfigurationCollection(typeof(SchemaDatabaseOutputFileElement))]
        public GenericElementCollection<SchemaDatabaseOutputFileElement> Files
        {
            get { return (GenericElementCollection<SchemaDatabaseOutputFileElement>)base[PROPNAME_FILES]; }
            set { base[PROPNAME_FILES] = value; }
        }
    }
}
