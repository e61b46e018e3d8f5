/*
 * Writes data-access code for each configured output. It picks the generator plugin named in the
 * configuration, initializes it with the parsed tables, and gets the output root and optional
 * project file from ProjectManagement. It then writes an optional base context, one model per
 * table and, for each schema, an optional context type. Output goes either into one shared file
 * whose writer stays open through every step, or into one file per item that is opened and closed
 * around each write. When a project file manager is present, written files are registered with it,
 * and it is saved once per configuration.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using NDBGen.Configuration;
using NDBGen.Plugins;
using NDBGen.Plugins.DataAccess;

namespace NDBGen
{
    internal static class DataAccess
    {
        public static void Generate(IEnumerable<SchemaDataAccessOutputElement> configs, ParsedInput input, PluginLibraries libraries)
        {
            // Each configuration is handled on its own: its generator is looked up and initialized
            // again, and its project file is loaded and saved within the same pass.
            foreach (var config in configs)
            {
                IDataAccessCodeFileGenerator generator = libraries.DataAccessCodeGenerators.FindOne(
                    g => g.ConfigurationName == config.Generator);
                // A name that matches no loaded generator stops the whole run with a configuration
                // error before anything is written for this configuration.
                if (generator == null)
                    throw new ConfigurationErrorsException(string.Format("Could not find an implementation of IDataAccessCodeGenerator named {0}", config.Generator));

                var pluginData = new DataAccessGeneratorPluginData(input);
                // Init receives the full parsed input here, before any output path or write call
                // is made on the generator for this configuration.
                generator.Init(pluginData); 

                // hasProject is false when no project file manager is configured. outputRootPath
                // is always set on return, because LoadProjectFile throws otherwise, and every
                // output path below is joined onto it.
                ProjectManagement.LoadProjectFile(config, libraries, out var projectFileManager, out bool hasProject, out string outputRootPath);

                // outputFile and writer are shared by all the steps below. In single-file mode
                // they hold the one file for the whole configuration; in separate-file mode they
                // hold the file last written, which the context step relies on.
                FileInfo outputFile = null;
                IIndentedTextWriter writer = null;

                // for single-file output, start the writer right away
                if (!config.SeparateFiles)
                {
                    // With a null table the generator names the single combined file, and
                    // GetOutputFile also creates that file's directory if it is missing.
                    outputFile = ProjectManagement.GetOutputFile(outputRootPath, generator.GetModelOutputFilePath(config, null));
                    writer = outputFile.CreateWriter(true);
                }

                // write base context
                if (config.GenerateBaseContext)
                {
                    if (config.SeparateFiles)
                    {
                        // Generator paths use backslashes and are converted to the platform's
                        // separator before joining, so Context\Base.cs becomes Context/Base.cs
                        // where the separator is a forward slash.
                        outputFile = new FileInfo(Path.Combine(outputRootPath, generator.GetBaseContextOutputFilePath(config).Replace('\\', Path.DirectorySeparatorChar)));
                        writer = outputFile.CreateWriter(true);
                    }
                    generator.WriteBaseContext(config, writer);
                    if (config.SeparateFiles)
                    {
                        writer.Dispose();
                    }
                    // In single-file mode outputFile is the shared file, so that same file is what
                    // gets offered to the project here and for every model below.
                    if (hasProject)
                        AddToProject(projectFileManager, outputFile, outputRootPath);
                    else
                        Console.WriteLine("No project file, not adding file reference.");
                }

                // write model files
                var schemaGroups = input.Tables.GroupBy(t => t.Schema);
                // GroupBy keeps schemas in first-seen order and never yields an empty group, so
                // each group's context is written right after that schema's models.
                foreach (var group in schemaGroups)
                {
                    foreach (var table in group)
                    {
                        if (config.SeparateFiles)
                        {
                            outputFile = new FileInfo(Path.Combine(outputRootPath, generator.GetModelOutputFilePath(config, table).Replace('\\', Path.DirectorySeparatorChar)));
                            writer = outputFile.CreateWriter(true);
                        }
                        generator.WriteModel(config, table, writer);
                        if (config.SeparateFiles)
                        {
                            writer.Dispose();
                        }

                        if (hasProject)
                            AddToProject(projectFileManager, outputFile, outputRootPath);
                        else
                            Console.WriteLine("No project file, not adding file reference.");
                    }

                    // write context type if the generator supports it
                    if (generator.CanGenerateContextType)
                    {
                        // The context path is built the same way as the model paths, but it is
                        // only opened and added to the project when the context has its own file.
                        var contextFileName = Path.Combine(outputRootPath, generator.GetContextOutputFilePath(config, group.Key).Replace('\\', Path.DirectorySeparatorChar));
                        // A context sharing the model's file goes through the current model
                        // writer; with separate files that writer is closed, so the last model's
                        // file is opened again to append to it. Otherwise its own file is opened
                        // and closed here.
                        var contextWriter = config.ModelAndContextInSameFile ? (config.SeparateFiles ? outputFile.CreateWriter(false) : writer) : new FileInfo(contextFileName).CreateWriter(true);
                        generator.WriteContextType(config, group, contextWriter);
                        if (!config.ModelAndContextInSameFile || config.SeparateFiles)
                            contextWriter.Dispose();

                        // The context file is added to the project directly, without the
                        // merge-type check AddToProject applies to the other files. A context in
                        // the model's file has no file of its own to add.
                        var localPath = contextFileName.Replace(outputRootPath, String.Empty).Replace(Path.DirectorySeparatorChar, '\\').Trim(new[] { '\\' });
                        // For a root C:\Out and a context file C:\Out\Data\SalesContext.cs,
                        // localPath is Data\SalesContext.cs: the root is removed, separators
                        // become backslashes, and leading backslashes are trimmed.
                        if (hasProject && !config.ModelAndContextInSameFile)
                        {
                            projectFileManager.AddFileReference(localPath);
                        }
                    }
                }

                // The single output file is closed once everything has been written to it.
                if (!config.SeparateFiles)
                    writer.Dispose();

                // Saving once per configuration writes every reference added above in one go.
                if (hasProject)
                    projectFileManager.Save();
            }
        }

        /// <summary>
        /// Turns the file's root-relative path into a pattern the project manager knows, then adds
        /// a reference according to the merge type the manager reports.
        /// </summary>
        private static void AddToProject(IProjectFileManager projectFileManager, FileInfo outputFile, string outputRootPath)
        {
            /* determine generation type */
            var localPath = outputFile.FullName.Replace(outputRootPath, String.Empty).Replace(Path.DirectorySeparatorChar, '\\').Trim(new[] { '\\' });
            // Example: C:\Out\Models\User.g.cs gives localPath Models\User.g.cs. Removing the
            // extension gives Models\User.g, and cutting the trailing .g gives the pattern
            // Models\User.
            var pattern = localPath.Replace(outputFile.Extension, String.Empty);
            if (pattern.EndsWith(".g"))
                pattern = pattern.Substring(0, pattern.Length - 2);

            string parentFile;
            var generationType = projectFileManager.GetMergeType(pattern, out parentFile);
            // DoNotGenerate adds no reference, though the file has already been written.
            // GeneratePartial nests the reference under the parent file the manager returned, and
            // any other value adds nothing.
            switch (generationType)
            {
                case GeneratedMergeType.DoNotGenerate:
                    break;
                case GeneratedMergeType.GeneratedOnly:
                    projectFileManager.AddFileReference(localPath);
                    break;
                case GeneratedMergeType.GeneratePartial:
                    projectFileManager.AddFileReference(localPath, parentFile);
                    break;
            }
        }
    }
}
