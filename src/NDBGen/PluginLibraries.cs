/*
 * Builds a shared MEF catalog of plugin assemblies. Each instance then creates three export
 * libraries over that catalog, with named plugin metadata: data access code generators, project
 * file managers and database script generators. Init must run before any PluginLibraries is
 * constructed, because the constructor reads the static Catalog.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using NDBGen.Plugins;
using NDBGen.Plugins.DataAccess;
using System.IO;

namespace NDBGen
{
    public class PluginLibraries
    {
        public static ComposablePartCatalog Catalog { get; private set; }

        public static void Init()
        {
            var assembly = typeof(PluginLibraries).Assembly;
            var assemblyDirectory = new FileInfo(assembly.Location).Directory;
            IEnumerable<string> directories = new string[0];
            // Plugin folders are searched only when this assembly sits in a
            // packages/<pkg>/lib/net40 layout. In that case every NDBGen.Plugins.* directory under
            // packages contributes its lib/net40 subfolder. In any other location the directory
            // list stays empty.
            if (assemblyDirectory.Name == "net40" && assemblyDirectory.Parent.Name == "lib" && assemblyDirectory.Parent.Parent.Parent.Name == "packages")
            {
                directories = assemblyDirectory.Parent.Parent.Parent.GetDirectories("NDBGen.Plugins.*")
                    .Select(plugin => Path.Combine(plugin.FullName, "lib", "net40"));
            }

            // This assembly's own catalog is always added alongside any directory catalogs, so
            // built-in exports are found even when no plugin folders exist.
            Catalog = new AggregateCatalog(directories.Select(d => new DirectoryCatalog(d))) { Catalogs = { new AssemblyCatalog(assembly) } };
        }

        internal PluginLibraries()
        {
            // Each library composes its own container from the same catalog, so a part exported
            // under several of these contracts is created separately in each library.
            this.DataAccessCodeGenerators = new ExportLibrary<IDataAccessCodeFileGenerator, INamedPluginMetadata>(Catalog);
            this.DataAccessProjectFileManagers = new ExportLibrary<IProjectFileManager, INamedPluginMetadata>(Catalog);
            this.DatabaseScriptGenerators = new ExportLibrary<IDatabaseScriptFileGenerator, INamedPluginMetadata>(Catalog);
        }

        internal ExportLibrary<IDataAccessCodeFileGenerator, INamedPluginMetadata> DataAccessCodeGenerators { get; set; }
        internal ExportLibrary<IProjectFileManager, INamedPluginMetadata> DataAccessProjectFileManagers { get; set; }
        internal ExportLibrary<IDatabaseScriptFileGenerator, INamedPluginMetadata> DatabaseScriptGenerators { get; set; }
    }
}
