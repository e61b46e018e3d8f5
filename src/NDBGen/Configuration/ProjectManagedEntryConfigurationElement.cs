/*
 * Exposes the attributes shared by configuration entries that are tied to a project: a project
 * file manager name, a project file, a project root, a separate-files switch and a nested settings
 * collection. Each property reads and writes the base ConfigurationElement indexer under the
 * attribute name held in a constant. The constant and the attribute's declared name must therefore
 * stay identical.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    public class ProjectManagedEntryConfigurationElement : ConfigurationElement
    {
        private const string PROPNAME_PROJECTFILEMANAGER = "projectFileManager";
        private const string PROPNAME_PROJECTFILE = "projectFile";
        private const string PROPNAME_PROJECTROOT = "projectRoot";
        private const string PROPNAME_SEPARATEFILES = "separateFiles";
        private const string PROPNAME_SETTINGS = "settings";

        [ConfigurationProperty(PROPNAME_PROJECTFILEMANAGER, IsRequired = false, IsKey = true)]
        public string ProjectFileManager
        {
            get { return (string)base[PROPNAME_PROJECTFILEMANAGER]; }
            set { base[PROPNAME_PROJECTFILEMANAGER] = value; }
        }

        [ConfigurationProperty(PROPNAME_PROJECTFILE, IsRequired = false, IsKey = true)]
        public string ProjectFile
        {
            get { return (string)base[PROPNAME_PROJECTFILE]; }
            set { base[PROPNAME_PROJECTFILE] = value; }
        }

        [ConfigurationProperty(PROPNAME_PROJECTROOT, IsRequired = false, IsKey = true)]
        public string ProjectRoot
        {
            get { return (string)base[PROPNAME_PROJECTROOT]; }
            set { base[PROPNAME_PROJECTROOT] = value; }
        }

        /// <summary>
        /// When the attribute is absent from the configuration, the value defaults to true.
        /// </summary>
        [ConfigurationProperty(PROPNAME_SEPARATEFILES, DefaultValue = true, IsRequired = false, IsKey = true)]
        public bool SeparateFiles
        {
            get { return (bool)base[PROPNAME_SEPARATEFILES]; }
            set { base[PROPNAME_SEPARATEFILES] = value; }
        }

        /// <summary>
        /// Holds child SettingElement entries. Reading the property returns whatever collection the
        /// base indexer stores under the settings name.
        /// </summary>
        [ConfigurationProperty(PROPNAME_SETTINGS),
        ConfigurationCollection(typeof(SettingElement))]
        public GenericElementCollection<SettingElement> Settings
        {
            get { return (GenericElementCollection<SettingElement>)base[PROPNAME_SETTINGS]; }
            set { base[PROPNAME_SETTINGS] = value; }
        }
    }
}
