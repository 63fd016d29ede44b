// Stand-in for DapperExtensions (not served by any registry here): one list of mapping assemblies, the class maps found there and the CRUD SQL built from them, run through Dapper.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;
using DapperExtensions.Mapper;

namespace DapperExtensions
{
    public class MappedCrud
    {
        private readonly IList<Assembly> _mappingAssemblies;
        private readonly ConcurrentDictionary<Type, IClassMapper> _maps = new ConcurrentDictionary<Type, IClassMapper>();

        public MappedCrud(IList<Assembly> mappingAssemblies)
        {
            _mappingAssemblies = mappingAssemblies;
        }

        public IClassMapper GetMap<T>() where T : class => _maps.GetOrAdd(typeof(T), CreateMap);

        /// <summary>
        /// SELECT of the mapped columns (aliased to their property names) from the map's table.
        /// </summary>
        public string Select<T>(string condition) where T : class
        {
            var map = GetMap<T>();
            var columns = Columns(map).Select(p => p.ColumnName == p.PropertyInfo.Name
                ? Quote(p.ColumnName)
                : Quote(p.ColumnName) + " AS " + Quote(p.PropertyInfo.Name));
            var sql = "SELECT " + string.Join(", ", columns) + " FROM " + Quote(map.TableName);
            return condition == null ? sql : sql + " WHERE " + condition;
        }

        public T Get<T>(IDbConnection connection, object id) where T : class =>
            connection.QueryFirstOrDefault<T>(SelectById<T>(), new { id });

        public Task<T> GetAsync<T>(IDbConnection connection, object id) where T : class =>
            connection.QueryFirstOrDefaultAsync<T>(SelectById<T>(), new { id });

        public IEnumerable<T> GetList<T>(IDbConnection connection) where T : class =>
            connection.Query<T>(Select<T>(null));

        public Task<IEnumerable<T>> GetListAsync<T>(IDbConnection connection) where T : class =>
            connection.QueryAsync<T>(Select<T>(null));

        public int Insert<T>(IDbConnection connection, T entity) where T : class
        {
            connection.Execute(InsertSql<T>(), entity);
            return SetIdentity(entity, connection.ExecuteScalar<long>(DapperExtensions.SqlDialect.IdentitySql));
        }

        public async Task<int> InsertAsync<T>(IDbConnection connection, T entity) where T : class
        {
            await connection.ExecuteAsync(InsertSql<T>(), entity);
            return SetIdentity(entity, await connection.ExecuteScalarAsync<long>(DapperExtensions.SqlDialect.IdentitySql));
        }

        public bool Update<T>(IDbConnection connection, T entity) where T : class =>
            connection.Execute(UpdateSql<T>(), entity) > 0;

        public async Task<bool> UpdateAsync<T>(IDbConnection connection, T entity) where T : class =>
            await connection.ExecuteAsync(UpdateSql<T>(), entity) > 0;

        public bool Delete<T>(IDbConnection connection, T entity) where T : class =>
            connection.Execute(DeleteSql<T>(), entity) > 0;

        public async Task<bool> DeleteAsync<T>(IDbConnection connection, T entity) where T : class =>
            await connection.ExecuteAsync(DeleteSql<T>(), entity) > 0;

        private IClassMapper CreateMap(Type entityType)
        {
            var mapperBase = typeof(ClassMapper<>).MakeGenericType(entityType);
            var mapperType = _mappingAssemblies.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => !t.IsAbstract && !t.ContainsGenericParameters && mapperBase.IsAssignableFrom(t))
                ?? DapperExtensions.DefaultMapper.MakeGenericType(entityType);
            return (IClassMapper)Activator.CreateInstance(mapperType);
        }

        private static string Quote(string name) => DapperExtensions.SqlDialect.Quote(name);

        private static IEnumerable<IPropertyMap> Columns(IClassMapper map) => map.Properties.Where(p => !p.Ignored);

        private static string Assign(IPropertyMap p) => Quote(p.ColumnName) + " = @" + p.PropertyInfo.Name;

        private string KeysCondition<T>() where T : class =>
            string.Join(" AND ", Columns(GetMap<T>()).Where(p => p.KeyType != KeyType.NotAKey).Select(Assign));

        private string SelectById<T>() where T : class =>
            Select<T>(Quote(Columns(GetMap<T>()).First(p => p.KeyType != KeyType.NotAKey).ColumnName) + " = @id");

        private string InsertSql<T>() where T : class
        {
            var map = GetMap<T>();
            var columns = Columns(map).Where(p => p.KeyType != KeyType.Identity).ToList();
            return "INSERT INTO " + Quote(map.TableName) + " (" + string.Join(", ", columns.Select(p => Quote(p.ColumnName)))
                + ") VALUES (" + string.Join(", ", columns.Select(p => "@" + p.PropertyInfo.Name)) + ")";
        }

        private string UpdateSql<T>() where T : class
        {
            var map = GetMap<T>();
            return "UPDATE " + Quote(map.TableName) + " SET "
                + string.Join(", ", Columns(map).Where(p => p.KeyType == KeyType.NotAKey).Select(Assign))
                + " WHERE " + KeysCondition<T>();
        }

        private string DeleteSql<T>() where T : class => "DELETE FROM " + Quote(GetMap<T>().TableName) + " WHERE " + KeysCondition<T>();

        private int SetIdentity<T>(T entity, long id) where T : class
        {
            var key = Columns(GetMap<T>()).FirstOrDefault(p => p.KeyType == KeyType.Identity);
            if (key == null)
            {
                return 0;
            }
            var property = key.PropertyInfo;
            property.SetValue(entity, Convert.ChangeType(id, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType));
            return (int)id;
        }
    }
}
