namespace NDBGen.Plugins.DataAccess
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Exported as IDataAccessCodeFileGenerator. ConfigurationName is carried as export metadata
	/// so an importer can choose a generator by name.
	/// </summary>
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class DataAccessCodeGeneratorAttribute : ExportAttribute
	{
		public DataAccessCodeGeneratorAttribute(string configurationName)
			: base(typeof(IDataAccessCodeFileGenerator))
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
