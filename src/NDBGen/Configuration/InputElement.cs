/*
 * Reads the input element of the section. It holds a required collection of schema source files
 * and an optional collection of data source groups, and each is exposed as a typed collection that
 * enumerates its elements directly.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// The schema files and the named groups of seed-data files to read.
    /// </summary>
    public class InputElement : ConfigurationElement
    {
        private const string PROPNAME_SCHEMA = "schema";
        private const string PROPNAME_DATA = "data";

        /// <summary>
        /// Required, so a section without a schema collection is a configuration error.
        /// </summary>
        [ConfigurationProperty(PROPNAME_SCHEMA, IsRequired = true),
        ConfigurationCollection(typeof(SourceFileElement))]
        public GenericElementCollection<SourceFileElement> Schema
        {
            get { return (GenericElementCollection<SourceFileElement>)base[PROPNAME_SCHEMA]; }
            set { base[PROPNAME_SCHEMA] = value; }
        }

        /// <summary>
        /// Optional. Leaving it out gives the parser no data groups to read.
        /// </summary>
        [ConfigurationProperty(PROPNAME_DATA, IsRequired = false),
        ConfigurationCollection(typeof(DataSourceGroupElement))]
        public GenericElementCollection<DataSourceGroupElement> Data
        {
            get { return (GenericElementCollection<DataSourceGroupElement>)base[PROPNAME_DATA]; }
            set { base[PROPNAME_DATA] = value; }
        }
    }
}
