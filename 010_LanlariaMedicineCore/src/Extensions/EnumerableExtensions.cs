/*
 * Treats a null sequence and one with no elements alike; Any stops after the first element.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanlaria.Medicine.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || items.Any() == false;
        }
    }
}
