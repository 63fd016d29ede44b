// Stand-in for DapperExtensions (not served by any registry here): the asynchronous CRUD extension methods, with their own mapping assemblies.
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;

namespace DapperExtensions
{
    public static class DapperAsyncExtensions
    {
        private static MappedCrud _crud = new MappedCrud(new List<Assembly>());

        public static void SetMappingAssemblies(IList<Assembly> mappingAssemblies)
        {
            _crud = new MappedCrud(mappingAssemblies);
        }

        public static Task<T> GetAsync<T>(this IDbConnection connection, object id) where T : class => _crud.GetAsync<T>(connection, id);

        public static Task<IEnumerable<T>> GetListAsync<T>(this IDbConnection connection) where T : class => _crud.GetListAsync<T>(connection);

        public static Task<int> InsertAsync<T>(this IDbConnection connection, T entity) where T : class => _crud.InsertAsync(connection, entity);

        public static Task<bool> UpdateAsync<T>(this IDbConnection connection, T entity) where T : class => _crud.UpdateAsync(connection, entity);

        public static Task<bool> DeleteAsync<T>(this IDbConnection connection, T entity) where T : class => _crud.DeleteAsync(connection, entity);
    }
}
