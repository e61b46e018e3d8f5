/*
 * Loads a project file from a path, adds file references (with or without a dependent file),
 * reports a path's merge type and dependent file, and saves.
 */
namespace NDBGen.Plugins
{
    public interface IProjectFileManager
    {
        void AddFileReference(string relativePath);
        void AddFileReference(string relativePath, string dependentFile);
        GeneratedMergeType GetMergeType(string pathWithNoExtension, out string dependentFile);
        void Save();
        void Load(string path);
    }
}
