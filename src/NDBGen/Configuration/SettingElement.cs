/*
 * Holds one name/value pair that SchemaDataAccessOutputElement.GetSetting reads. The name is
 * required and serves as the element's key in its collection.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// A name/value setting that a generator reads.
    /// </summary>
    public class SettingElement : ConfigurationElement, ICollectionItemElement
    {
        private const string PROPNAME_NAME = "name";
        private const string PROPNAME_VALUE = "value";

        [ConfigurationProperty(PROPNAME_NAME, IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)base[PROPNAME_NAME]; }
            set { base[PROPNAME_NAME] = value; }
        }

        /// <summary>
        /// Optional. GetSetting returns this text unchanged.
        /// </summary>
        [ConfigurationProperty(PROPNAME_VALUE, IsRequired = false)]
        public string Value
        {
            get { return (string)base[PROPNAME_VALUE]; }
            set { base[PROPNAME_VALUE] = value; }
        }

        object ICollectionItemElement.Key
        {
            // Keyed by name alone, so the key doesn't depend on the value.
            get { return this.Name; }
        }
    }
}
