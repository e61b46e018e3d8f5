using System.IO;

using NDBGen.Plugins;

namespace NDBGen
{
    static class GeneratorExtensions
    {
        /// <summary>
        /// With overwrite false the file opens with OpenOrCreate, so existing bytes past what is
        /// written stay in the file; pass true to truncate.
        /// </summary>
        public static IIndentedTextWriter CreateWriter(this FileInfo file, bool overwrite =false)
        {
            EnsurePath(file);
            return new IndentedTextWriter(file.Open((overwrite) ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.Write, FileShare.None));
        }
        public static void EnsurePath(this FileInfo info)
        {
            EnsurePath(info.Directory);
        }
        /// <summary>
        /// Creates missing ancestors first, recursing until an existing directory or the root is
        /// reached.
        /// </summary>
        public static void EnsurePath(this DirectoryInfo info)
        {
            if (!info.Exists)
            {
                if (info.Parent != null) EnsurePath(info.Parent);
                info.Create();
            }
        }
    }
}
