/*
 * Dapper extension that runs filtered SELECT statements built from the DapperExtensions class maps
 * in the registered assemblies.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;
using DapperExtensions;

namespace Melvanex.DataAccess.Extensions
{
    /// <summary>
    /// Filtered reads over the class maps of its own mapping assemblies.
    /// </summary>
    public static class DapperCustomAsyncExtensions
    {
        /// <summary>
        /// Static and shared; GetWhereAsync needs SetMappingAssemblies to have run first, or _crud
        /// is null and the call throws.
        /// </summary>
        private static MappedCrud _crud;

        public static void SetMappingAssemblies(IList<Assembly> assemblies) => _crud = new MappedCrud(assemblies);

        public static Task<IEnumerable<T>> GetWhereAsync<T>(this IDbConnection connection, string condition, object parameters) where T : class =>
            connection.QueryAsync<T>(_crud.Select<T>(condition), parameters);
    }
}
