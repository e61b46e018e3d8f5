/*
 * Value key naming a table by schema and name, compared by ordinal equality of both strings. Table
 * and ScriptedTableData each build one so that data definitions can be matched to tables.
 */
namespace NDBGen
{
    /// <summary>
    /// Identifies a table by its schema and table name.
    /// </summary>
    public struct TableKey
    {
        public TableKey(string schemaName, string tableName)
            : this()
        {
            this.SchemaName = schemaName;
            this.TableName = tableName;
        }

        public string SchemaName { get; private set; }
        public string TableName { get; private set; }

        public static bool operator ==(TableKey left, TableKey right)
        {
            return left.SchemaName == right.SchemaName && left.TableName == right.TableName;
        }

        public static bool operator !=(TableKey left, TableKey right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is TableKey && this == (TableKey)obj;
        }

        public override int GetHashCode()
        {
            // XOR of the two hashes, with null parts hashed as empty, so keys equal under == hash
            // alike. Swapped parts such as (a,b) and (b,a) collide but stay unequal.
            return (this.SchemaName ?? string.Empty).GetHashCode() ^ (this.TableName ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}", this.SchemaName, this.TableName);
        }
    }
}
