using System;
using System.Collections.Generic;
using System.Linq;

namespace NDBGen
{
    public static class StringExtensions
    {
        /// <summary>
        /// Joins the parts of a name, split at underscores and spaces, each with its first letter
        /// raised; an <c>id</c> part becomes <c>ID</c>. For example, "user_id" gives "UserID".
        /// </summary>
        public static string ToPascalCase(this string name)
        {
            return String.Concat(name
                .Split(new[] { '_', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Equals("id", StringComparison.OrdinalIgnoreCase) ? "ID" : Char.ToUpper(part[0]) + part.Substring(1))
                .ToArray());
        }

        /// <summary>
        /// Gives the singular of an English plural: "categories" gives "category", "statuses"
        /// gives "status" and "order_items" gives "order_item". Other names are left as they are.
        /// </summary>
        public static string Depluralize(this string name)
        {
            if (name.EndsWith("ies", StringComparison.OrdinalIgnoreCase) && name.Length > 3)
                return name.Substring(0, name.Length - 3) + "y";
            if (new[] { "sses", "shes", "ches", "xes", "zes", "uses" }.Any(ending => name.EndsWith(ending, StringComparison.OrdinalIgnoreCase)))
                return name.Substring(0, name.Length - 2);
            if (name.EndsWith("s", StringComparison.OrdinalIgnoreCase) && !name.EndsWith("ss", StringComparison.OrdinalIgnoreCase))
                return name.Substring(0, name.Length - 1);
            return name;
        }

        /// <summary>
        /// Cuts text into blocks, each starting at a line at the margin and holding the indented
        /// lines under it. Blank lines are dropped.
        /// </summary>
        public static List<string> Chop(this string content)
        {
            var blocks = new List<List<string>>();
            foreach (var line in content.GetLines())
            {
                if (!Parser.TAB_STRINGS.Any(tab => line.StartsWith(tab)) || !blocks.Any())
                    blocks.Add(new List<string>());
                blocks.Last().Add(line);
            }
            return blocks.Select(block => String.Join("\n", block)).ToList();
        }

        /// <summary>
        /// Splits text into its lines that hold more than white space.
        /// </summary>
        public static List<string> GetLines(this string content)
        {
            return content.Split('\n')
                .Select(line => line.TrimEnd('\r'))
                .Where(line => line.Trim().Length > 0)
                .ToList();
        }

        /// <summary>
        /// Joins lines into one text, each with one indent taken off.
        /// </summary>
        public static string CombineLines(this List<string> lines)
        {
            return String.Join("\n", lines.Select(line =>
            {
                var tab = Parser.TAB_STRINGS.FirstOrDefault(t => line.StartsWith(t));
                return tab == null ? line : line.Substring(tab.Length);
            }));
        }
    }
}
