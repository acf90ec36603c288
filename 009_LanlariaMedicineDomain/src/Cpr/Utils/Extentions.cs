/*
 * Collection helpers: SelectNestedCollections flattens the sequences that func returns into one
 * new list, and NotEmpty checks for a Count above zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lanlaria.Medicine.Domain.Cpr.Utils
{

  public static class Extentions
  {
    
    public static IEnumerable<TR> SelectNestedCollections<T, TR>(this IEnumerable<T> collection, System.Func<T, IEnumerable<TR>> func)
    {
      // The list is filled eagerly, so func runs for every element at call time rather than on
      // enumeration.
      var result = new List<TR>();
      foreach (var x in collection.Select(i => func(i)))
      {
        result.AddRange(x);
      }
      return result;
    }

    internal static bool NotEmpty(this ICollection collection)
    {
      return collection.Count > 0;
    }
  }
}
