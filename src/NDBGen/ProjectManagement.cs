/*
 * Resolves where generated files go for one configuration entry: the optional project file manager
 * plugin, the project file it loads, and the output root directory. It also prepares output files
 * by making sure their directory exists.
 */
using System;
using System.Configuration;
using System.IO;
using NDBGen.Configuration;
using NDBGen.Plugins;

namespace NDBGen
{
    internal static class ProjectManagement
    {
        public static FileInfo LoadProjectFile(ProjectManagedEntryConfigurationElement config, PluginLibraries libraries,
                                               out IProjectFileManager projectFileManager, out bool hasProject, out string outputRootPath)
        {
            // find project manager
            projectFileManager =
                libraries.DataAccessProjectFileManagers.FindOne(
                    m => m.ConfigurationName == config.ProjectFileManager);
            // An unset manager name is allowed and means there is no project, while a name that
            // matches no plugin is a configuration error.
            if (!String.IsNullOrEmpty(config.ProjectFileManager) && projectFileManager == null)
                throw new ConfigurationErrorsException(
                    string.Format("Could not find a project manager implementation named '{0}'.",
                                  config.ProjectFileManager));

            // load project info
            hasProject = projectFileManager != null;
            FileInfo projectFile = null;
            if (hasProject)
            {
                projectFile = Parser.FindSourceFile(config.ProjectFile);
                projectFileManager.Load(projectFile.FullName);
                outputRootPath = projectFile.DirectoryName;
            }
            // load project root
            if (!String.IsNullOrEmpty(config.ProjectRoot))
            {
                // ProjectRoot is used as given, so a relative value is checked against the current
                // directory rather than through FindSourceFile. When it is set, it overrides the
                // project file's directory.
                if (!Directory.Exists(config.ProjectRoot))
                    throw new DirectoryNotFoundException(
                        String.Format("The directory configured for the project root ({0}) does not exist.",
                                      config.ProjectRoot));
                outputRootPath = config.ProjectRoot;
            }
            else if (projectFile != null)
                outputRootPath = projectFile.Directory.FullName;
            else
                throw new ConfigurationErrorsException(
                    String.Format(
                        "Either projectFile or projectRoot must be configured.{0}Project File Manager: {1}{0}Project File: {2}{0}Project Root: {3}",
                        Environment.NewLine, config.ProjectFileManager ?? "(null)", config.ProjectFile ?? "(null)",
                        config.ProjectRoot ?? "(null)"));
            // The project file is returned, or null when no manager is configured; Generate
            // ignores this value and uses the out values.
            return projectFile;
        }

        /// <summary>
        /// Gets the output file and ensures the directory will exist before the file is created.
        /// </summary>
        public static FileInfo GetOutputFile(string outputRootPath, string relativePath)
        {
            var outputFile = new FileInfo(Path.Combine(outputRootPath, relativePath));
            var containerDir = outputFile.Directory;
            // DirectoryInfo.Create also makes any missing parent folders, so deeply nested
            // relative paths work on a fresh root.
            if (!containerDir.Exists)
                containerDir.Create();

            return outputFile;
        }
    }
}
