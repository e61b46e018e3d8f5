/*
 * Byte-sized choice of how generated output is merged; IProjectFileManager.GetMergeType returns
 * it.
 */
namespace NDBGen
{
    public enum GeneratedMergeType : byte
    {
        DoNotGenerate = 0,
        GeneratePartial = 1,
        GeneratedOnly = 2,
    }
}
