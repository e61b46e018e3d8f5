/*
 * A column descriptor read from a character token, whose Init also takes the token's text value.
 */
namespace NDBGen.Descriptors.Columns.Tokens
{
    public interface IColumnTokenDescriptor : ITokenDescriptor, IColumnDescriptor
    {
        new string TokenValue { get; }

        void Init(Table table, Column column, string tokenValue);
    }
}
