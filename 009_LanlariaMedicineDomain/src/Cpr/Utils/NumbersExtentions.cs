/*
 * Pow wraps Math.Pow for int and double receivers. Clamp bounds any comparable value to [min,
 * max], so 150.Clamp(0, 100) gives 100.
 */
using System;

namespace Lanlaria.Medicine.Domain.Cpr.Utils
{
  public static class NumbersExtentions
  {
    public static double Pow(this double value, double pow) => Math.Pow(value, pow);
    public static double Pow(this int value, double pow) => Math.Pow(value, pow);

    public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
    {
      if (val.CompareTo(min) < 0) return min;
      if (val.CompareTo(max) > 0) return max;
      return val;
    }
  }
}
