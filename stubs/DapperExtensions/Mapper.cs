// Stand-in for DapperExtensions (not served by any registry here): class maps that tell the SQL builder the table, columns and key of an entity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DapperExtensions.Mapper
{
    public enum KeyType
    {
        NotAKey,
        Identity,
        Assigned
    }

    public interface IClassMapper
    {
        string TableName { get; }
        IList<PropertyMap> Properties { get; }
    }

    public class PropertyMap
    {
        public PropertyMap(PropertyInfo propertyInfo)
        {
            PropertyInfo = propertyInfo;
            ColumnName = propertyInfo.Name;
        }

        public PropertyInfo PropertyInfo { get; }
        /// <summary>
        /// ColumnName is always the property name in this stub, which has no Column method;
        /// DapperExtensions' PropertyMap.Column sets another name.
        /// </summary>
        public string ColumnName { get; private set; }
        public KeyType KeyType { get; private set; }
        public bool Ignored { get; private set; }

        public PropertyMap Key(KeyType keyType)
        {
            KeyType = keyType;
            return this;
        }

        public PropertyMap Ignore()
        {
            Ignored = true;
            return this;
        }
    }

    public class ClassMapper<T> : IClassMapper where T : class
    {
        public string TableName { get; private set; } = typeof(T).Name;
        public IList<PropertyMap> Properties { get; } = new List<PropertyMap>();

        protected void Table(string tableName) => TableName = tableName;

        protected PropertyMap Map(Expression<Func<T, object>> expression) =>
            Map((PropertyInfo)((MemberExpression)(expression.Body is UnaryExpression unary ? unary.Operand : expression.Body)).Member);

        /// <summary>
        /// Maps every public read/write property of a column type not mapped yet; a property named Id becomes the identity key when no key is mapped.
        /// </summary>
        protected void AutoMap()
        {
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (property.CanRead && property.CanWrite && (type.IsValueType || type == typeof(string) || type == typeof(byte[])))
                {
                    Map(property);
                }
            }
            if (Properties.All(p => p.KeyType == KeyType.NotAKey))
            {
                Properties.FirstOrDefault(p => p.PropertyInfo.Name == "Id")?.Key(KeyType.Identity);
            }
        }

        private PropertyMap Map(PropertyInfo property)
        {
            // A property mapped twice gets its existing map back here, whereas DapperExtensions'
            // ClassMapper throws an ArgumentException for a duplicate mapping.
            var map = Properties.FirstOrDefault(p => p.PropertyInfo.Name == property.Name);
            if (map == null)
            {
                Properties.Add(map = new PropertyMap(property));
            }
            return map;
        }
    }

    public class AutoClassMapper<T> : ClassMapper<T> where T : class
    {
        public AutoClassMapper() => AutoMap();
    }
}
