/*
 * Names one input file by path. The path is both the required attribute and the collection key, so
 * a collection keys its files by path.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// One input file, found through <see cref="Parser.FindSourceFile"/>.
    /// </summary>
    public class SourceFileElement : ConfigurationElement, ICollectionItemElement
    {
        private const string PROPNAME_PATH = "path";

        [ConfigurationProperty(PROPNAME_PATH, IsRequired = true, IsKey = true)]
        public string Path
        {
            get { return (string)base[PROPNAME_PATH]; }
            set { base[PROPNAME_PATH] = value; }
        }

        object ICollectionItemElement.Key
        {
            get { return this.Path; }
        }
    }
}
