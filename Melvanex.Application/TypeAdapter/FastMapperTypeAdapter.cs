using System;
using System.Linq;

namespace Melvanex.Application.TypeAdapter
{
    /// <summary>
    /// Copies the readable properties of the source onto the same-named writable properties of
    /// a new target, converting enums and nullable numbers where the types differ.
    /// </summary>
    public class FastMapperTypeAdapter : ITypeAdapter
    {
        public TTarget Create<TSource, TTarget>(TSource source)
        {
            if (source == null)
                return default(TTarget);

            var target = Activator.CreateInstance<TTarget>();
            foreach (var targetProperty in typeof(TTarget).GetProperties().Where(p => p.CanWrite))
            {
                var sourceProperty = source.GetType().GetProperty(targetProperty.Name);
                if (sourceProperty == null || !sourceProperty.CanRead)
                    continue;

                var value = sourceProperty.GetValue(source);
                var type = Nullable.GetUnderlyingType(targetProperty.PropertyType) ?? targetProperty.PropertyType;
                if (value != null && !type.IsInstanceOfType(value))
                {
                    if (!(value is IConvertible))
                        continue;
                    value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
                }

                targetProperty.SetValue(target, value);
            }

            return target;
        }
    }
}
