/*
 * Metadata exposing an integer index used to order generation.
 */
namespace NDBGen
{
    public interface IOrderedMetadata
    {
        int GenerationIndex { get; }
    }
}
