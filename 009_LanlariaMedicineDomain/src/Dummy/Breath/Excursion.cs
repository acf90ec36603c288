/*
 * Derives breathing phase durations for a requested rate by scaling a fixed reference excursion
 * whose rate is 16 and whose phase times are 11, 7, 15 and 5. Each phase time is divided by rate /
 * 16 and truncated to int, so a faster rate gives shorter phases.
 */
using System;

namespace Lanlaria.Medicine.Domain.Dummy.Breath
{
    public class Excursion
    {
        private static readonly Excursion IdealExcursion = new Excursion(11, 7, 15, 5, 16);

        public int InspirationTime { get; set; }
        public int AfterInspirationTime { get; set; }

        public int ExpirationTime { get; set; }
        public int AfterExpirationTime { get; set; }

        public double Rate { get; set; }

        public Excursion(double rate)
        {
            // Rates within 0.001 of zero skip the scaling, which avoids dividing by a near-zero
            // coefficient, and give all-zero phase times.
            if (Math.Abs(rate) > 0.001)
            {
                // Example: rate 32 gives coef 2, so inspiration is 11 / 2 = 5.5, truncated to 5; a
                // negative rate yields negative times.
                var coef = rate / IdealExcursion.Rate;
                Rate = rate;
                InspirationTime = (int) (IdealExcursion.InspirationTime / coef);
                AfterInspirationTime = (int) (IdealExcursion.AfterInspirationTime / coef);
                ExpirationTime = (int) (IdealExcursion.ExpirationTime / coef);
                AfterExpirationTime = (int) (IdealExcursion.AfterExpirationTime / coef);
            }
            else
            {
                Rate = rate;
                InspirationTime = 0;
                AfterInspirationTime = 0;
                ExpirationTime = 0;
                AfterExpirationTime = 0;
            }
        }

        private Excursion(int inspirationTime, int afterInspirationTime, int expirationTime, int afterExpirationTime, int rate)
        {
            AfterExpirationTime = afterExpirationTime;
            ExpirationTime = expirationTime;
            AfterInspirationTime = afterInspirationTime;
            InspirationTime = inspirationTime;
            Rate = rate;
        }
    }
}
