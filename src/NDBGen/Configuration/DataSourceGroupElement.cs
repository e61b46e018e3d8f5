/*
 * Configuration collection of SourceFileElement entries that carries a required key attribute
 * "name"; the explicit ICollectionItemElement.Key returns that name so each group can be keyed by
 * it.
 */
namespace NDBGen.Configuration
{
    using System.Configuration;

    [ConfigurationCollection(typeof(SourceFileElement))]
    public class DataSourceGroupElement : GenericElementCollection<SourceFileElement>, ICollectionItemElement
    {
        private const string PROPNAME_NAME = "name";

        [ConfigurationProperty(PROPNAME_NAME, IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)this[PROPNAME_NAME]; }
            set { this[PROPNAME_NAME] = value; }
        }

        object ICollectionItemElement.Key
        { get { return this.Name; } }
    }
}
