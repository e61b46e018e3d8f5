/*
 * A descriptor identified by a single character token.
 */
namespace NDBGen.Descriptors
{
    public interface ITokenDescriptor : IDescriptor
    {
        char Token { get; }
    }
}
