/*
 * Configuration element for one data output, made of a generator name and an optional collection
 * of file entries. The generator name is required and is the element's key. Both properties read
 * and write the base indexer through the name constants.
 */
namespace NDBGen.Configuration
{
	using System.Configuration;
	using System.ComponentModel.Composition.Hosting;

	using NDBGen.Descriptors;
	using NDBGen.Plugins;
	using NDBGen.Plugins.DataAccess;

	public class DataOutputElement : ProjectManagedEntryConfigurationElement
	{
		#region Constants
		private const string PROPNAME_GENERATOR = "generator";
		private const string PROPNAME_FILES = "files"; 
		#endregion

		[ConfigurationProperty(PROPNAME_GENERATOR, IsRequired = true, IsKey = true)]
		public string Generator
		{
			get { return (string)this[PROPNAME_GENERATOR]; }
			set { this[PROPNAME_GENERATOR] = value; }
		}
		/// <summary>
		/// Optional, so configuration that omits the files element still loads.
		/// </summary>
		[ConfigurationProperty(PROPNAME_FILES, IsRequired = false)]
		[ConfigurationCollection(typeof(DataOutputFileElement))]
		public GenericElementCollection<DataOutputFileElement> Files 
		{
			get { return (GenericElementCollection<DataOutputFileElement>)this[PROPNAME_FILES]; }
			set { this[PROPNAME_FILES] = value; }
		}
	}
}
