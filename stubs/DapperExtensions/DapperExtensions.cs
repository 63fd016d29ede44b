// Stand-in for DapperExtensions (not served by any registry here): configuration and the synchronous CRUD extension methods.
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using DapperExtensions.Mapper;
using DapperExtensions.Sql;

namespace DapperExtensions
{
    public static class DapperExtensions
    {
        private static MappedCrud _crud = new MappedCrud(new List<Assembly>());

        public static Type DefaultMapper { get; private set; } = typeof(AutoClassMapper<>);
        public static ISqlDialect SqlDialect { get; private set; } = new SqliteDialect();

        public static void Configure(Type defaultMapper, IList<Assembly> mappingAssemblies, ISqlDialect sqlDialect)
        {
            DefaultMapper = defaultMapper;
            SqlDialect = sqlDialect;
            SetMappingAssemblies(mappingAssemblies);
        }

        public static void SetMappingAssemblies(IList<Assembly> mappingAssemblies)
        {
            _crud = new MappedCrud(mappingAssemblies);
        }

        public static IClassMapper GetMap<T>() where T : class => _crud.GetMap<T>();

        public static T Get<T>(this IDbConnection connection, object id) where T : class => _crud.Get<T>(connection, id);

        public static IEnumerable<T> GetList<T>(this IDbConnection connection) where T : class => _crud.GetList<T>(connection);

        public static int Insert<T>(this IDbConnection connection, T entity) where T : class => _crud.Insert(connection, entity);

        public static bool Update<T>(this IDbConnection connection, T entity) where T : class => _crud.Update(connection, entity);

        public static bool Delete<T>(this IDbConnection connection, T entity) where T : class => _crud.Delete(connection, entity);
    }
}
