/*
 * Shared base that ties SQL Server snippet generators, for any descriptor type, to database
 * generator plugin data.
 */
using NDBGen.Descriptors;
using NDBGen.Descriptors.Columns;
using NDBGen.Plugins.Database;

namespace NDBGen.Plugins.Descriptors.Columns
{
	public abstract class SqlServerScriptSnippetGeneratorBase<TDescriptor> : SnippetGeneratorBase<TDescriptor, DatabaseGeneratorPluginData>
		where TDescriptor : IDescriptor
	{
	}
}
