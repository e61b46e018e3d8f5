/*
 * Checks the VisualStudio project file manager. A run with it adds each generated file to an
 * MSBuild project and removes stale generated entries. It also links a generated file to a
 * hand-written one of the same name through DependentUpon and decides per file whether to generate
 * at all.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace NDBGen.Tests
{
    public class ProjectFileTests
    {
        /// <summary>
        /// Fixture project: Old.g.cs is a generated entry the run no longer produces, and User.cs
        /// is a hand-written partner.
        /// </summary>
        private const string Project = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Project ToolsVersion=""4.0"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <ItemGroup>
    <Compile Include=""Dbo\Old.g.cs"" />
    <Compile Include=""Dbo\User.cs"" />
  </ItemGroup>
</Project>";

        [Fact]
        public void AddsTheGeneratedFilesToTheProject()
        {
            using (var workspace = new Workspace())
            {
                workspace.Write("Data/Data.csproj", Project);
                const string managed = @"projectFileManager=""VisualStudio"" projectFile=""ROOT/Data/Data.csproj""";
                Assert.Equal(0, workspace.Run(@"<schema>
                    <dataAccess><add generator=""LinqToSql"" " + managed + @" generateBaseContext=""true""><settings><add name=""rootNamespace"" value=""App.Data"" /></settings></add></dataAccess>
                    <database " + managed + @"><files><add generator=""SqlServer"" schemaOutputType=""Create"" path=""create.sql"" /></files></database>
                    </schema>
                    <data generator=""SqlServer"" " + managed + @"><files><add group=""Base"" path=""base.sql"" /></files></data>"));

                XNamespace msbuild = "http://schemas.microsoft.com/developer/msbuild/2003";
                // Keys each item by element name and Include path and maps it to its DependentUpon
                // text, or null when there is none.
                var items = XDocument.Load(workspace.PathOf("Data/Data.csproj")).Descendants(msbuild + "ItemGroup").Elements()
                    .ToDictionary(e => e.Name.LocalName + " " + e.Attribute("Include").Value, e => (string)e.Element(msbuild + "DependentUpon"));

                Assert.DoesNotContain(@"Compile Dbo\Old.g.cs", items.Keys);
                // User.g.cs sits under the hand-written User.cs. Role.g.cs has no partner, so its
                // value is null.
                Assert.Equal("User.cs", items[@"Compile Dbo\User.g.cs"]);
                Assert.Null(items[@"Compile Dbo\Role.g.cs"]);
                Assert.Contains(@"Compile _DB.g.cs", items.Keys);
                Assert.Contains(@"Compile Dbo\_DB.g.cs", items.Keys);
                Assert.Contains(@"Compile Sales\Order.g.cs", items.Keys);
                // SQL scripts are added as None items.
                Assert.Contains("None create.sql", items.Keys);
                Assert.Contains("None base.sql", items.Keys);
                Assert.True(File.Exists(workspace.PathOf("Data/Dbo/User.g.cs")));
            }
        }

        [Fact]
        public void ChoosesHowAGeneratedFileJoinsAHandWrittenOne()
        {
            using (var workspace = new Workspace())
            {
                // Role.s.cs stops generation for Role, User.cs makes User a partial, and Order has
                // neither, so it is generated alone.
                workspace.Write("Data.csproj", Project.Replace(@"Dbo\Old.g.cs", @"Dbo\Role.s.cs"));
                var manager = new VisualStudioProjectFileManager();
                manager.Load(workspace.PathOf("Data.csproj"));
                string dependentFile;

                // GetMergeType takes a path without extension and reports the partner file through
                // the out parameter.
                Assert.Equal(GeneratedMergeType.GeneratePartial, manager.GetMergeType(@"Dbo\User", out dependentFile));
                Assert.Equal("User.cs", dependentFile);
                Assert.Equal(GeneratedMergeType.DoNotGenerate, manager.GetMergeType(@"Dbo\Role", out dependentFile));
                Assert.Equal(GeneratedMergeType.GeneratedOnly, manager.GetMergeType(@"Dbo\Order", out dependentFile));
            }
        }

        [Fact]
        public void StopsOnAProjectFileManagerThatDoesNotExist()
        {
            using (var workspace = new Workspace())
            {
                var error = new StringWriter();
                // An unknown manager returns 1 and writes its message to the writer.
                Assert.Equal(1, workspace.Run(@"<schema><database projectFileManager=""Nope"" projectRoot=""ROOT""><files><add generator=""SqlServer"" schemaOutputType=""Create"" path=""create.sql"" /></files></database></schema>", error));
                Assert.Contains("Could not find a project manager implementation named 'Nope'.", error.ToString());
            }
        }
    }
}
