using System.IO;

using NDBGen.Plugins;

namespace NDBGen
{
    static class GeneratorExtensions
    {
        /// <summary>
        /// With overwrite true the file is truncated, so it holds only what is written; the
        /// generators pass true. With false the file is kept and the new text is appended to it.
        /// </summary>
        public static IIndentedTextWriter CreateWriter(this FileInfo file, bool overwrite =false)
        {
            EnsurePath(file);
            return new IndentedTextWriter(file.Open((overwrite) ? FileMode.Create : FileMode.Append, FileAccess.Write, FileShare.None));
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
