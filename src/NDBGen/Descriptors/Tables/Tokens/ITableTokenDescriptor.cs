/*
 * A token descriptor for a whole table, which Init binds by table name.
 */
namespace NDBGen.Descriptors.Tables.Tokens
{
    public interface ITableTokenDescriptor : ITokenDescriptor
    {
        void Init(string tableName);
        string TableName { get; }
    }
}
