// Stand-in for DapperExtensions (not served by any registry here): one list of mapping assemblies, the class maps found there and the CRUD SQL built from them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DapperExtensions.Mapper;

namespace DapperExtensions
{
    public class MappedCrud
    {
        private readonly IList<Assembly> _mappingAssemblies;
        private readonly ConcurrentDictionary<Type, IClassMapper> _maps = new ConcurrentDictionary<Type, IClassMapper>();

        public MappedCrud(IList<Assembly> mappingAssemblies) => _mappingAssemblies = mappingAssemblies;

        /// <summary>
        /// SELECT of the mapped columns (aliased to their property names) from the map's table.
        /// </summary>
        public string Select<T>(string condition) where T : class
        {
            var map = GetMap<T>();
            var sql = "SELECT " + string.Join(", ", Columns(map).Select(p => Quote(p.ColumnName) + " AS " + Quote(p.PropertyInfo.Name)))
                + " FROM " + Quote(map.TableName);
            return condition == null ? sql : sql + " WHERE " + condition;
        }

        internal string SelectById<T>() where T : class => Select<T>(Quote(Keys(GetMap<T>()).First().ColumnName) + " = @id");

        internal string InsertSql<T>() where T : class
        {
            var map = GetMap<T>();
            var columns = Columns(map).Where(p => p.KeyType != KeyType.Identity).ToList();
            return "INSERT INTO " + Quote(map.TableName) + " (" + string.Join(", ", columns.Select(p => Quote(p.ColumnName)))
                + ") VALUES (" + string.Join(", ", columns.Select(p => "@" + p.PropertyInfo.Name)) + ")";
        }

        internal string UpdateSql<T>() where T : class
        {
            var map = GetMap<T>();
            return "UPDATE " + Quote(map.TableName) + " SET " + Assignments(Columns(map).Where(p => p.KeyType == KeyType.NotAKey), ", ")
                + " WHERE " + Assignments(Keys(map), " AND ");
        }

        internal string DeleteSql<T>() where T : class =>
            "DELETE FROM " + Quote(GetMap<T>().TableName) + " WHERE " + Assignments(Keys(GetMap<T>()), " AND ");

        internal int SetIdentity<T>(T entity, long id) where T : class
        {
            var property = Columns(GetMap<T>()).FirstOrDefault(p => p.KeyType == KeyType.Identity)?.PropertyInfo;
            if (property == null)
            {
                return 0;
            }
            property.SetValue(entity, Convert.ChangeType(id, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType));
            return (int)id;
        }

        private IClassMapper GetMap<T>() where T : class => _maps.GetOrAdd(typeof(T), entityType =>
        {
            var mapperBase = typeof(ClassMapper<>).MakeGenericType(entityType);
            var mapperType = _mappingAssemblies.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => !t.IsAbstract && !t.ContainsGenericParameters && mapperBase.IsAssignableFrom(t))
                ?? DapperExtensions.DefaultMapper.MakeGenericType(entityType);
            return (IClassMapper)Activator.CreateInstance(mapperType);
        });

        private static string Quote(string name) => DapperExtensions.SqlDialect.Quote(name);

        private static IEnumerable<PropertyMap> Columns(IClassMapper map) => map.Properties.Where(p => !p.Ignored);

        private static IEnumerable<PropertyMap> Keys(IClassMapper map) => Columns(map).Where(p => p.KeyType != KeyType.NotAKey);

        private static string Assignments(IEnumerable<PropertyMap> columns, string separator) =>
            string.Join(separator, columns.Select(p => Quote(p.ColumnName) + " = @" + p.PropertyInfo.Name));
    }
}
