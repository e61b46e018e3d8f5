/*
 * Turns one pipe-delimited line of scripted data into column values and resolves two kinds of
 * marker. Parse splits and trims the line, then passes the pieces and the column list to the
 * constructor. The constructor copies the pieces and rewrites markers in place. A value starting
 * with "<" names a file beside the source file, whose contents are inlined. A value starting with
 * "#" names another column, whose raw value is hashed into a GUID string.
 */
namespace NDBGen
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    
    public class ScriptedDataEntry
    {
        private string[] _values;

        internal ScriptedDataEntry(string sourceFilePath, ScriptedDataColumn[] columns, string[] entries)
        {
            // The copy lets markers be rewritten while the hash branch still reads the unresolved
            // values in entries.
            this.Values = entries.ToArray();

            var sourceDirectory = new FileInfo(sourceFilePath).Directory.FullName;
            for (var entryIndex = 0; entryIndex < this.Values.Length; entryIndex++)
            {
                var entry = this.Values[entryIndex];
                if (entry.StartsWith("<"))
                {
                    var file = new FileInfo(Path.Combine(sourceDirectory, entry.TrimStart('<')));
                    // If the file is missing, the value keeps its "<" marker text unchanged.
                    if (file.Exists)
                    {
                        // These text extensions are inlined verbatim; any other file becomes hex,
                        // so bytes 0A FF give "0x0AFF".
                        switch (file.Extension.ToUpper())
                        {
                            case ".HTM":
                            case ".SQL":
                            case ".TXT":
                            case ".XML":
                                this.Values[entryIndex] = File.ReadAllText(file.FullName);
                                break;
                            default:
                                this.Values[entryIndex] = "0x" + BitConverter.ToString(File.ReadAllBytes(file.FullName)).Replace("-", string.Empty);
                                break;
                        }
                    }
                }
                else if (entry.StartsWith("#"))
                {
                    // the column that serves as the source for the GUID
                    // check the entries array for this specific value
                    var sourceColumnName = entry.Trim('#');
                    // SingleOrDefault throws if two columns share the name.
                    var sourceColumn = columns.SingleOrDefault(c => c.Name == sourceColumnName);
                    if (sourceColumn == null)
                    {
                        throw new InvalidDataException(string.Format("The column {0} was specified as the target of a hash value GUID, but it doesn't exist in the table.", sourceColumnName));
                    }

                    // get the column's value for this entry
                    var sourceColumnIndex = Array.IndexOf(columns, sourceColumn);
                    // This assumes entries is in the same order as columns, since the index comes
                    // from columns.
                    var sourceColumnValue = entries[sourceColumnIndex];

                    // create a GUID hash out of the source column's value
                    byte[] hashBytes;
                    using (var hasherMD5 = MD5.Create())
                        hashBytes = hasherMD5.ComputeHash(Encoding.UTF8.GetBytes(sourceColumnValue));
                    // MD5 yields 16 bytes, exactly the size a Guid needs.
                    this.Values[entryIndex] = new Guid(hashBytes).ToString();
                }
            }
        }

        public string[] Values
        {
            get { return _values; }
            set { _values = value; }
        }

        public static ScriptedDataEntry Parse(string sourceFilePath, ScriptedDataColumn[] columns, string line)
        {
            // Values cannot contain '|', and surrounding whitespace on each value is dropped.
            var entries = line.Split('|');
            var trimmedEntries = entries.Select(entry => entry.Trim());
            return new ScriptedDataEntry(sourceFilePath, columns, trimmedEntries.ToArray());
        }
    }
}
