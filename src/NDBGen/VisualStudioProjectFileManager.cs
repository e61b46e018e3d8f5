/*
 * Keeps an MSBuild project file in memory and keeps its entries for generated code in step with
 * the generator. Load parses the file, records an MD5 hash of its serialized form and strips item
 * entries whose Include contains ".g.". AddFileReference queues Compile or None entries, each
 * paired with the ItemGroup that will receive it. Save appends the queued entries and writes the
 * file only when the hash has changed. GetMergeType looks for a Compile entry sharing a generated
 * file's base path to choose how that file is generated. Queued adds must be saved before a
 * different path can be loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using NDBGen.Plugins;
using NDBGen.Plugins.DataAccess;

namespace NDBGen
{
    [DataAccessProjectFileManager("VisualStudio")]
    public class VisualStudioProjectFileManager : IProjectFileManager
    {
        /// <summary>
        /// Hash of the serialized document taken at Load and refreshed by each Save; Save compares
        /// against it to decide whether to write the file.
        /// </summary>
        byte[] originalStateHash;
        XDocument innerDoc;
        string filePath;

        /// <summary>
        /// Each array is a pair: index 0 is the parent ItemGroup and index 1 is the new entry,
        /// which Save applies in queue order.
        /// </summary>
        List<XElement[]> addQueue;
        public List<XElement[]> AddQueue
        {
            get { return addQueue; }
            private set { addQueue = value; }
        }

        public VisualStudioProjectFileManager()
        {
            AddQueue = new List<XElement[]>();
        }

        /// <summary>
        /// Loads the project file.
        /// </summary>
        /// <param name="path"></param>
        public void Load(string path)
        {
            // Loading the path that is already loaded does nothing, so no reload happens and
            // queued entries are kept.
            if (FilePath != path)
            {
                if (!AddQueue.Any())
                {
                    //Set the file path
                    FilePath = path;

                    //Load the project file
                    innerDoc = XDocument.Load(FilePath);

                    // The hash is taken before generated entries are removed, so stripping even
                    // one of them makes the next Save write the file.
                    originalStateHash = GetFileStateHash();

                    //Remove generated file references
                    RemoveGeneratedFileReferences();
                }
                else
                    throw new Exception("A project file has been loaded and may have pending changes. It must be saved before loading a new file.");
            }
        }

        byte[] GetFileStateHash()
        {
            // The hash serves only to detect changes; the buffer is the UTF-8 text of the document
            // as written by GetFileAsStream.
            var md5 = MD5.Create();

            using (var docStream = GetFileAsStream())
            {
                var buffer = new byte[docStream.Length];
                docStream.Read(buffer, 0, buffer.Length);

                return md5.ComputeHash(buffer);
            }
        }

        Stream GetFileAsStream()
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            innerDoc.Save(writer);
            stream.Flush();
            // Rewinding lets the caller read the serialized text from the start.
            stream.Position = 0;

            return stream;
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        /// <summary>
        /// Saves the project file.
        /// </summary>
        public void Save()
        {
            //Apply all queued XML file changes
            foreach (var q in AddQueue)
                q[0].Add(q[1]);

            // Rehashing after the queue is applied means an empty queue and an unchanged document
            // leave the file on disk untouched.
            var hash = GetFileStateHash();

            //If the document has been touched, save it.
            if (!hash.SequenceEqual(originalStateHash))
            {
                innerDoc.Save(FilePath);
            }

            // The new hash becomes the baseline, so an immediate second Save writes nothing.
            originalStateHash = hash;
            //Clear the add queue
            AddQueue.Clear();
        }

        public XName Name(string localName)
        {
            // Element names carry the root's default namespace so lookups match project elements
            // that inherit it.
            return XName.Get(localName, innerDoc.Root.GetDefaultNamespace().NamespaceName);
        }

        void RemoveGeneratedFileReferences()
        {
            // Matches descendants of every ItemGroup, e.g. Include "Foo.g.cs"; ToList takes the
            // matches before any removal alters the tree being queried.
            var generatedEntries = innerDoc.Root.Descendants(Name("ItemGroup"))
                    .SelectMany(itemGroup => itemGroup.Descendants(), (itemGroup, entry) => new { itemGroup = itemGroup, entry = entry })
                    .Where(c => c.entry.Attribute("Include") != null && c.entry.Attribute("Include").Value.Contains(".g."))
                    .Select(c => c.entry).ToList();

            for (int i = 0; i < generatedEntries.Count; i++)
            {
                generatedEntries[i].Remove();
            }
        }

        string GetElementNameByExtension(string extension)
        {
            // The comparison is exact, so ".CS" maps to "None".
            switch (extension)
            {
                case ".cs":
                case ".vb":
                    return "Compile";
                default:
                    return "None";
            }
        }

        public void AddFileReference(string relativePath, string dependentFile)
        {
            //Find the elementName based on the file type
            var elementName = GetElementNameByExtension(new FileInfo(relativePath).Extension);

            // With several empty ItemGroups, the first one is taken.
            XElement parent =
                //Prefer an item group containing elements of type elementName
                innerDoc.Descendants(Name("ItemGroup")).Where(itemGroup => itemGroup.Descendants(Name(elementName)).Any()).FirstOrDefault() ??
                //Alternatively, an empty item group
                innerDoc.Descendants(Name("ItemGroup")).FirstOrDefault(e => !e.HasElements);

            //As a last resort, create a new item group
            if (parent == null)
            {
                parent = new XElement(Name("ItemGroup"));
                // A new ItemGroup joins the document at once, not through the queue, so Save's
                // hash check sees it.
                innerDoc.Root.Add(parent);
            }

            var fileEntry = new XElement(Name(elementName), new XAttribute("Include", relativePath));
            if (!string.IsNullOrEmpty(dependentFile))
            {
                fileEntry.Add(new XElement(Name("DependentUpon"), dependentFile));
            }

            // Flattening the queue yields both parents and entries; with the document's ".g."
            // entries they form the set checked for duplicates.
            var allFileEntries = AddQueue.SelectMany(q => q).Union(innerDoc.Descendants(Name("ItemGroup"))
                    .SelectMany(itemGroup => itemGroup.Descendants(), (itemGroup, entry) => new { itemGroup = itemGroup, entry = entry })
                    .Where(c => c.entry.Attribute("Include") != null && c.entry.Attribute("Include").Value.Contains(".g."))
                    .Select(c => c.entry));

            // Only an exact, case-sensitive Include match counts; entries without ".g." in the
            // document are not checked.
            if (!allFileEntries.Any(i => i.Attribute("Include") != null && i.Attribute("Include").Value == relativePath))
            {
                AddQueue.Add(new[] { parent, fileEntry });
            }
        }

        public void AddFileReference(string relativePath)
        {
            AddFileReference(relativePath, null);
        }

        public GeneratedMergeType GetMergeType(string pathWithNoExtension, out string dependentFile)
        {
            // Fewest dot-separated parts wins, e.g. "Foo.cs" (2) before "Foo.s.cs" (3). Entries
            // without an Include, such as Remove or Update ones, name no file of the project.
            var path = innerDoc.Descendants(Name("Compile")).Where(compile => compile.Attribute("Include") != null).Select(compile => new { compile = compile, include = compile.Attribute("Include").Value })
                            .Where(c => c.include.StartsWith(pathWithNoExtension + "."))
                            .OrderBy(c => c.include.Split('.').Length)
                            .Select(c => c.include).FirstOrDefault();

            if (path == null)
            {
                dependentFile = null;
                return GeneratedMergeType.GeneratedOnly;
            }

            // Keeps the part after the last backslash, e.g. "Data\Foo.cs" gives "Foo.cs".
            dependentFile = path.Split('\\').Last();
            
            var file = new FileInfo(path);

            // For "Data\Foo.s.cs" the name without ".cs" is "Foo.s", giving DoNotGenerate;
            // "Foo.cs" gives "Foo" and falls through to GeneratePartial.
            if (file.Name.Replace(file.Extension, string.Empty).EndsWith(".s"))
                return GeneratedMergeType.DoNotGenerate;

            return GeneratedMergeType.GeneratePartial;
        }
    }
}
