/*
 * Groups the two kinds of schema output under one configuration element: a collection of data
 * access outputs and a single database output element, both optional.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    public class SchemaOutputElement : ConfigurationElement
    {
        private const string PROPNAME_DATAACCESS = "dataAccess";
        private const string PROPNAME_DATABASE = "database";

        /// <summary>
        /// Each entry in this collection is a SchemaDataAccessOutputElement held by the generic
        /// collection.
        /// </summary>
        [ConfigurationProperty(PROPNAME_DATAACCESS, IsRequired = false),
        ConfigurationCollection(typeof(SchemaDataAccessOutputElement))]
        public GenericElementCollection<SchemaDataAccessOutputElement> DataAccess
        {
            get { return (GenericElementCollection<SchemaDataAccessOutputElement>)base[PROPNAME_DATAACCESS]; }
            set { base[PROPNAME_DATAACCESS] = value; }
        }

        [ConfigurationProperty(PROPNAME_DATABASE, IsRequired = false)]
        public SchemaDatabaseOutputElement Database
        {
            get { return (SchemaDatabaseOutputElement)base[PROPNAME_DATABASE]; }
            set { base[PROPNAME_DATABASE] = value; }
        }
    }
}
