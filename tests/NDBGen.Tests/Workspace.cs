/*
 * Gives each test a throwaway folder: the constructor copies the example schema and data files
 * into a fresh temp directory, Run writes a configuration pointing at those copies plus a
 * caller-given output section and calls Program.Main on it, and Dispose deletes the folder. Run
 * swaps the process-wide Console.Error, so the assembly attribute runs tests one at a time. Two
 * static helpers check generated T-SQL and C# for syntax errors.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NDBGen.Tests
{
    /// <summary>
    /// A temporary folder holding the README example's schema and data files, in which the
    /// program runs on a configuration whose output section a test gives.
    /// </summary>
    internal sealed class Workspace : IDisposable
    {
        public Workspace()
        {
            // A GUID in "N" format is 32 hex digits, giving every workspace its own folder.
            this.Root = Path.Combine(Path.GetTempPath(), "ndbgen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Root);
            var example = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test binaries' folder to the first ancestor that holds an
            // "example" folder.
            while (!Directory.Exists(Path.Combine(example.FullName, "example")))
                example = example.Parent;
            foreach (var name in new[] { "schema.txt", "base.txt", "sample.txt" })
                File.Copy(Path.Combine(example.FullName, "example", name), this.PathOf(name));
        }

        public string Root { get; private set; }

        public string PathOf(string name)
        {
            return Path.Combine(this.Root, name);
        }

        public void Write(string name, string text)
        {
            // Creates any subfolders named in the path, so tests can write nested files.
            Directory.CreateDirectory(Path.GetDirectoryName(this.PathOf(name)));
            File.WriteAllText(this.PathOf(name), text);
        }

        public string Read(string name)
        {
            return File.ReadAllText(this.PathOf(name));
        }

        /// <summary>
        /// Runs the program; ROOT in the output section stands for this folder.
        /// </summary>
        public int Run(string output, TextWriter error = null)
        {
            // The output section is inserted after replacing ROOT, so an output path such as
            // "ROOT/out.sql" lands inside this workspace.
            this.Write("ndbgen.config", string.Format(@"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""ndbgen"" type=""NDBGen.Configuration.NDBGenConfigurationSection, NDBGen"" />
  </configSections>
  <ndbgen>
    <input>
      <schema><add path=""{0}"" /></schema>
      <data>
        <add name=""Base""><add path=""{1}"" /></add>
        <add name=""Sample""><add path=""{2}"" /></add>
      </data>
    </input>
    <output>{3}</output>
  </ndbgen>
</configuration>", this.PathOf("schema.txt"), this.PathOf("base.txt"), this.PathOf("sample.txt"), output.Replace("ROOT", this.Root)));

            var standardError = Console.Error;
            // A null writer discards error output unless the caller passes a writer to capture it.
            Console.SetError(error ?? TextWriter.Null);
            try
            {
                return Program.Main(new[] { this.PathOf("ndbgen.config") });
            }
            finally
            {
                // Restored in finally so later tests see the real error stream even if Main
                // throws.
                Console.SetError(standardError);
            }
        }

        public void Dispose()
        {
            // Recursive delete also removes the generated outputs.
            Directory.Delete(this.Root, true);
        }

        public static void AssertSqlParses(string script)
        {
            System.Collections.Generic.IList<ParseError> errors;
            // Parses with quoted identifiers on.
            new TSql160Parser(true).Parse(new StringReader(script), out errors);
            // Errors show as "line: message" in a failing assertion.
            Assert.Empty(errors.Select(e => e.Line + ": " + e.Message));
        }

        public static void AssertCSharpParses(string code)
        {
            // Only error diagnostics fail the check; warnings are ignored.
            var errors = CSharpSyntaxTree.ParseText(code).GetDiagnostics().Where(d => d.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Error);
            Assert.Empty(errors.Select(e => e.ToString()));
        }
    }
}
