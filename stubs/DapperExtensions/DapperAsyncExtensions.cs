// Stand-in for DapperExtensions (not served by any registry here): the asynchronous CRUD extension methods, run through Dapper.
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;

namespace DapperExtensions
{
    public static class DapperAsyncExtensions
    {
        // The project calls no synchronous CRUD method, so these share the class maps of DapperExtensions.
        public static void SetMappingAssemblies(IList<Assembly> mappingAssemblies) => DapperExtensions.SetMappingAssemblies(mappingAssemblies);

        private static MappedCrud Crud => DapperExtensions.Crud;

        public static Task<T> GetAsync<T>(this IDbConnection connection, object id) where T : class =>
            connection.QueryFirstOrDefaultAsync<T>(Crud.SelectById<T>(), new { id });

        public static Task<IEnumerable<T>> GetListAsync<T>(this IDbConnection connection) where T : class =>
            connection.QueryAsync<T>(Crud.Select<T>(null));

        public static async Task<int> InsertAsync<T>(this IDbConnection connection, T entity) where T : class
        {
            await connection.ExecuteAsync(Crud.InsertSql<T>(), entity);
            return Crud.SetIdentity(entity, await connection.ExecuteScalarAsync<long>(DapperExtensions.SqlDialect.IdentitySql));
        }

        public static async Task<bool> UpdateAsync<T>(this IDbConnection connection, T entity) where T : class =>
            await connection.ExecuteAsync(Crud.UpdateSql<T>(), entity) > 0;

        public static async Task<bool> DeleteAsync<T>(this IDbConnection connection, T entity) where T : class =>
            await connection.ExecuteAsync(Crud.DeleteSql<T>(), entity) > 0;
    }
}
