// Stand-in for DapperExtensions (not served by any registry here): configuration and the class maps that the asynchronous CRUD methods use.
using System;
using System.Collections.Generic;
using System.Reflection;
using DapperExtensions.Sql;

namespace DapperExtensions
{
    public static class DapperExtensions
    {
        internal static Type DefaultMapper { get; private set; }
        internal static ISqlDialect SqlDialect { get; private set; }
        internal static MappedCrud Crud { get; private set; }

        public static void Configure(Type defaultMapper, IList<Assembly> mappingAssemblies, ISqlDialect sqlDialect)
        {
            DefaultMapper = defaultMapper;
            SqlDialect = sqlDialect;
            SetMappingAssemblies(mappingAssemblies);
        }

        public static void SetMappingAssemblies(IList<Assembly> mappingAssemblies) => Crud = new MappedCrud(mappingAssemblies);
    }
}
