/*
 * Holds right and left illumination values with comparison operators that require both sides to
 * agree.
 */
namespace Lanlaria.Medicine.Domain.Dummy.Pupils
{
    public class Illumination
    {
        public int Rigth { get; set; }
        public int Left { get; set; }

        /// <summary>
        /// Both sides must be greater. For (5,1) against (3,3), neither &gt; nor &lt; holds,
        /// because the sides differ in direction.
        /// </summary>
        public static bool operator >(Illumination illum1, Illumination illum2)
        {
            return illum1.Rigth > illum2.Rigth && illum1.Left > illum2.Left;
        }

        public static bool operator <(Illumination illum1, Illumination illum2)
        {
            return illum1.Rigth < illum2.Rigth && illum1.Left < illum2.Left;
        }

        public static bool operator <(Illumination illum1, int val)
        {
            return illum1.Rigth < val && illum1.Left < val;
        }

        public static bool operator >(Illumination illum1, int val)
        {
            return illum1.Rigth > val && illum1.Left > val;
        }

        /// <summary>
        /// Subtracts each side separately, giving a per-eye difference.
        /// </summary>
        public static Illumination operator -(Illumination illum1, Illumination illum2)
        {
            return new Illumination() {Left = illum1.Left - illum2.Left, Rigth = illum1.Rigth - illum2.Rigth};
        }
    }
}
