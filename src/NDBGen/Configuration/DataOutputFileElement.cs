/*
 * Maps one configuration element that pairs a data group's name with the path its script is
 * written to. Both attributes are required and are read through the base element's property bag.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// The file that one data group's script is written to.
    /// </summary>
    public class DataOutputFileElement : ConfigurationElement, ICollectionItemElement
    {
        private const string PROPNAME_GROUP = "group";
        private const string PROPNAME_PATH = "path";

        [ConfigurationProperty(PROPNAME_GROUP, IsRequired = true, IsKey = true)]
        public string Group
        {
            get { return (string)base[PROPNAME_GROUP]; }
            set { base[PROPNAME_GROUP] = value; }
        }

        [ConfigurationProperty(PROPNAME_PATH, IsRequired = true, IsKey = true)]
        public string Path
        {
            get { return (string)base[PROPNAME_PATH]; }
            set { base[PROPNAME_PATH] = value; }
        }

        object ICollectionItemElement.Key
        {
            // The key joins group and path, so one group can be listed with several paths, e.g.
            // "core->a.sql" and "core->b.sql".
            get { return string.Format("{0}->{1}", this.Group, this.Path); }
        }
    }
}
