using System.Collections.Generic;
using System.Linq;

namespace Melvanex.Application.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items of one page; pages are numbered from 1.
        /// </summary>
        public static IEnumerable<T> Page<T>(this IEnumerable<T> source, int pageNumber, int pageSize)
        {
            return source.Skip((pageNumber - 1) * pageSize).Take(pageSize);
        }
    }
}
