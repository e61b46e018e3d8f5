/*
 * Runs the LinqToSql data-access generator over a workspace's schema and data files and checks the
 * C# it writes. The checks cover the base context, per-schema contexts, one model per table, enums
 * for enum tables, and later runs with changed settings or inputs. Each run must return 0.
 */
using System.IO;
using Xunit;

namespace NDBGen.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Shared settings: LinqToSql output under ROOT with a base context and App.Data as the
        /// root namespace. Tests vary them by inserting attributes before generateBaseContext.
        /// </summary>
        private const string Output = @"<schema><dataAccess>
            <add generator=""LinqToSql"" projectRoot=""ROOT"" generateBaseContext=""true"">
              <settings><add name=""rootNamespace"" value=""App.Data"" /></settings>
            </add></dataAccess></schema>";

        [Fact]
        public void WritesTheContextAndOneModelPerTable()
        {
            using (var workspace = new Workspace())
            {
                Assert.Equal(0, workspace.Run(Output));
                // Every generated .g.cs file, in any folder, must parse as C#.
                foreach (var file in Directory.GetFiles(workspace.Root, "*.g.cs", SearchOption.AllDirectories))
                    Workspace.AssertCSharpParses(File.ReadAllText(file));

                Assert.Contains("public partial class DB : DataContext", workspace.Read("_DB.g.cs"));
                var context = workspace.Read("Dbo/_DB.g.cs");
                Assert.Contains("public Table<User> Users { get { return this.GetTable<User>(); } }", context);
                // The order status table comes out as an enum (see Dbo/OrderStatus.g.cs), so the
                // schema context gets no Table property for it.
                Assert.DoesNotContain("OrderStatus", context);

                var user = workspace.Read("Dbo/User.g.cs");
                Assert.Contains("[DataContract(Name = \"users\")]", user);
                Assert.Contains("[Column(Name = \"id\", DbType = \"int not null\", CanBeNull = false, AutoSync = AutoSync.OnInsert, IsDbGenerated = true, IsPrimaryKey = true)]", user);
                // Line endings are made \n so the tab-indented attributes, one per line, match in
                // this exact order whichever ending the writer used.
                Assert.Contains("[StringLength(50)]\n\t\t[Required]\n\t\t[DataMember(Name = \"login\")]\n\t\t[LookupKeyMember]\n", user.Replace("\r\n", "\n"));
                Assert.Contains("[ForeignKeyFor(typeof(Dbo.Role), \"ID\")]", user);
                // The Version column's attribute ends with the version flags and sits directly
                // above a Byte[] property.
                Assert.Contains("AutoSync = AutoSync.Always, IsDbGenerated = true, IsVersion = true)]\n\t\tpublic Byte[] Version { get; set; }", user.Replace("\r\n", "\n"));

                var order = workspace.Read("Sales/Order.g.cs");
                Assert.Contains("namespace App.Data.Sales", order);
                Assert.Contains("public DateTime? ShippedAt { get; set; }", order);
                // A column typed by an enum from another schema is qualified with that schema's
                // namespace, Dbo.
                Assert.Contains("public Dbo.OrderStatus Status { get; set; }", order);
                Assert.Contains("UpdateCheck = UpdateCheck.Never)]\n\t\tpublic String Note", order.Replace("\r\n", "\n"));

                var status = workspace.Read("Dbo/OrderStatus.g.cs");
                Assert.Contains("public enum OrderStatus : int", status);
                Assert.Contains("Shipped = 2", status);
                // An enum table whose columns all pass Table.CanBeRepresentedByEnum gets only the
                // enum, with no class.
                Assert.DoesNotContain("class", status);
            }
        }

        [Fact]
        public void LeavesNoOldTextWhenASecondRunWritesAShorterFile()
        {
            using (var workspace = new Workspace())
            {
                Assert.Equal(0, workspace.Run(Output));
                // Drops the note column line so the second run writes a shorter Order.g.cs. If
                // that file were written over in place, old text would remain past its end, and
                // the parse check and the missing Note would fail.
                workspace.Write("schema.txt", workspace.Read("schema.txt").Replace("\t\tnote|nvarchar,max|?\n", string.Empty));

                Assert.Equal(0, workspace.Run(Output));
                var order = workspace.Read("Sales/Order.g.cs");
                Workspace.AssertCSharpParses(order);
                Assert.DoesNotContain("Note", order);
            }
        }

        [Fact]
        public void WritesTheContextBesideTheModelsOrEverythingInOneFileWhenTheSettingsSaySo()
        {
            using (var workspace = new Workspace())
            {
                // modelAndContextInSameFile puts the context members beside each model, so no
                // Sales/_DB.g.cs is written. The second run, with separateFiles false, puts
                // everything into the root _DB.g.cs.
                Assert.Equal(0, workspace.Run(Output.Replace("generateBaseContext", "modelAndContextInSameFile=\"true\" generateBaseContext")));
                var lines = workspace.Read("Sales/OrderLine.g.cs");
                Assert.Contains("public partial class OrderLine", lines);
                Assert.Contains("public Table<OrderLine> OrderLines", lines);
                Assert.False(File.Exists(workspace.PathOf("Sales/_DB.g.cs")));

                Assert.Equal(0, workspace.Run(Output.Replace("generateBaseContext", "separateFiles=\"false\" generateBaseContext")));
                var single = workspace.Read("_DB.g.cs");
                Assert.Contains("public partial class DB : DataContext", single);
                Assert.Contains("public partial class OrderLine", single);
            }
        }

        [Fact]
        public void GivesAFloatColumnADoubleProperty()
        {
            using (var workspace = new Workspace())
            {
                // A minimal schema with only a float column besides its key. Both data files are
                // emptied so that no data names a table this schema lacks.
                workspace.Write("schema.txt", "dbo\n\tmeasures\n\t\tid|int|*+\n\t\tratio|float\n");
                workspace.Write("base.txt", "");
                workspace.Write("sample.txt", "");

                Assert.Equal(0, workspace.Run(Output));
                // float maps to Double, and 'measures' is depluralized and Pascal-cased to
                // Measure.
                Assert.Contains("public Double Ratio { get; set; }", workspace.Read("Dbo/Measure.g.cs"));
            }
        }

        [Fact]
        public void KeepsTheClassOfAnEnumTableWithOtherColumns()
        {
            using (var workspace = new Workspace())
            {
                // label carries no enum token, so CanBeRepresentedByEnum is false and the class is
                // kept beside the enum.
                workspace.Write("schema.txt", "dbo\n\tcolors|#&\n\t\tname|varchar,20|#\n\t\tvalue|int|*%\n\t\tlabel|nvarchar,50\n");
                workspace.Write("base.txt", "#dbo.colors\n|name|value*|label\nRed|1|Red\nDark Blue|2|Blue\n");
                workspace.Write("sample.txt", "");

                Assert.Equal(0, workspace.Run(Output));
                var colors = workspace.Read("Dbo/Color.g.cs").Replace("\r\n", "\n");
                Workspace.AssertCSharpParses(colors);
                // 'Dark Blue' becomes DarkBlue and takes 2 from the data's value column. The enum
                // is named ColorID and flagged.
                Assert.Contains("[Flags]\n\tpublic enum ColorID : int\n\t{\n\t\tRed = 1,\n\t\tDarkBlue = 2\n\t}", colors);
                Assert.Contains("public partial class Color", colors);
                Assert.Contains("public ColorID Value { get; set; }", colors);
                // Because the class is kept, the context still exposes Table<Color>, unlike the
                // pure enum table.
                Assert.Contains("Table<Color>", workspace.Read("Dbo/_DB.g.cs"));
            }
        }
    }
}
