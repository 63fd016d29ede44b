// Stand-in for DapperExtensions (not served by any registry here): the SQL dialect that generated statements are written in.
namespace DapperExtensions.Sql
{
    public interface ISqlDialect
    {
        string Quote(string name);
        string IdentitySql { get; }
    }

    public class SqliteDialect : ISqlDialect
    {
        public string Quote(string name) => "[" + name + "]";
        public string IdentitySql => "SELECT last_insert_rowid()";
    }
}
