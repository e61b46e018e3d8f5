namespace NDBGen.Plugins.Database
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Exported as IDatabaseScriptFileGenerator. ConfigurationName is carried as export metadata
	/// so an importer can choose a generator by name.
	/// </summary>
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class DatabaseScriptGeneratorAttribute : ExportAttribute
	{
		public DatabaseScriptGeneratorAttribute(string configurationName)
			: base(typeof(IDatabaseScriptFileGenerator))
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
