/*
 * Configures one data-access output: which named generator runs, two optional switches for the
 * base context and the file layout, and free-form settings the generator looks up by name. The
 * project file, the project root and the Settings collection come from the inherited base element.
 */
using System.Configuration;
using System.Linq;

namespace NDBGen.Configuration
{
    /// <summary>
    /// One data-access output: a named generator writes the context and model code.
    /// </summary>
    public class SchemaDataAccessOutputElement : ProjectManagedEntryConfigurationElement, ICollectionItemElement
    {
        private const string PROPNAME_GENERATOR = "generator";
        private const string PROPNAME_GENERATEBASECONTEXT = "generateBaseContext";
        private const string PROPNAME_MODELANDCONTEXTINSAMEFILE = "modelAndContextInSameFile";

        /// <summary>
        /// Names the generator to run and forms part of this element's collection key.
        /// </summary>
        [ConfigurationProperty(PROPNAME_GENERATOR, IsRequired = true, IsKey = true)]
        public string Generator
        {
            get { return (string)base[PROPNAME_GENERATOR]; }
            set { base[PROPNAME_GENERATOR] = value; }
        }

        /// <summary>
        /// Both switches default to false when their attribute is omitted.
        /// </summary>
        [ConfigurationProperty(PROPNAME_GENERATEBASECONTEXT, DefaultValue = false, IsRequired = false)]
        public bool GenerateBaseContext
        {
            get { return (bool)base[PROPNAME_GENERATEBASECONTEXT]; }
            set { base[PROPNAME_GENERATEBASECONTEXT] = value; }
        }

        [ConfigurationProperty(PROPNAME_MODELANDCONTEXTINSAMEFILE, DefaultValue = false, IsRequired = false)]
        public bool ModelAndContextInSameFile
        {
            get { return (bool)base[PROPNAME_MODELANDCONTEXTINSAMEFILE]; }
            set { base[PROPNAME_MODELANDCONTEXTINSAMEFILE] = value; }
        }

        /// <summary>
        /// Gets the value of the named setting, or null when it is not configured.
        /// </summary>
        public string GetSetting(string name)
        {
            // Searches the settings in order, so the first match wins. A name that isn't
            // configured yields null, which callers must handle.
            var setting = this.Settings.FirstOrDefault(s => s.Name == name);
            return setting == null ? null : setting.Value;
        }

        object ICollectionItemElement.Key
        {
            // Generator, project file and project root are joined without a separator, e.g.
            // "ef->App.csprojsrc". Two entries share a key only if all three strings join to the
            // same text.
            get { return string.Format("{0}->{1}{2}", this.Generator, this.ProjectFile, this.ProjectRoot); }
        }
    }
}
