/*
 * Loads the configuration file named by the single argument and reads its ndbgen section. It then
 * parses the inputs and writes data-access code, schema scripts and data scripts, in that order.
 * It returns 0 on success and 1 on bad usage or a configuration error.
 */
using System;
using System.Configuration;
using NDBGen.Configuration;

namespace NDBGen
{
    /// <summary>
    /// Reads the <c>ndbgen</c> section of the configuration file given on the command line and
    /// writes every output it configures.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: NDBGen <configuration file>");
                return 1;
            }

            try
            {
                // The file is opened as an executable configuration, so it may hold other sections
                // besides ndbgen.
                var map = new ExeConfigurationFileMap { ExeConfigFilename = args[0] };
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                var section = (NDBGenConfigurationSection)configuration.GetSection("ndbgen");

                // Static library setup runs before parsing and before any PluginLibraries instance
                // is created.
                PluginLibraries.Init();
                var input = new Parser().Parse(section.Input);
                var libraries = new PluginLibraries();

                DataAccess.Generate(section.Output.Schema.DataAccess, input, libraries);
                Database.GenerateSchema(section.Output.Schema.Database, input, libraries);
                Database.GenerateData(section.Output.Data, input, libraries);
            }
            catch (ConfigurationErrorsException ex)
            {
                // Only configuration errors are caught and reported here; any other exception
                // escapes Main.
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            return 0;
        }
    }
}
