using System;

namespace CommonLibrary.Util
{
    /// <summary>
    /// Picks a quality level of 1, 2 or 3 by divisibility of a random number.
    /// </summary>
    public static class SoundRandomizator
    {
        public static int Next()
        {
            // Seeded apart from the clock, so calls within one tick still differ.
            Random random = new Random(Guid.NewGuid().GetHashCode());
            // Upper bound is exclusive, so quality is 1..99.
            int quality = random.Next(1, 100);

            // Checked before evenness, so 10, 14, 20 give 3, not 2.
            if (quality%7 == 0 || quality%5 == 0)
            {
                return 3;
            }
            else if(quality%2 == 0)
            {
                return 2;
            }
            return 1;
        }
    }
}
