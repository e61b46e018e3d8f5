/*
 * MEF export attribute that publishes a class as an IProjectFileManager. The configuration name
 * passed to the constructor becomes export metadata and cannot be changed after construction.
 */
namespace NDBGen.Plugins.DataAccess
{
	using System;

	using System.ComponentModel.Composition;

	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class DataAccessProjectFileManagerAttribute : ExportAttribute
	{
		public DataAccessProjectFileManagerAttribute(string configurationName)
			: base(typeof(IProjectFileManager))
		{
			this.ConfigurationName = configurationName;
		}
		public string ConfigurationName
		{
			get;
			private set;
		}
	}
}
