/*
 * Summarizes a session's ventilations: the average peak volume, an efficiency score against a
 * volume band from the configuration, and the volume of the last finished breath. Static helpers
 * score breaths one by one. A pacing helper sorts consecutive breaths into prompt and slow by the
 * gap between them.
 */
using System.Linq;
using JetBrains.Annotations;
using Lanlaria.Medicine.Domain.Cpr.Session;
using Lanlaria.Medicine.Domain.Cpr.Utils;
using System.Collections.Generic;

namespace Lanlaria.Medicine.Domain.Cpr.Snapshot
{
    public class VentilationSnapshot
    {
        public int AverageVolume { get; set; }
        public double Efficiency { get; set; }
        public int LastVentilationVolume { get; set; }
        
        public VentilationSnapshot([NotNull] ICollection<Session.Ventilation> ventilations,[NotNull] Configuration configuration)
        {
            AverageVolume = CalculateAverageVolume(ventilations);
            Efficiency = CalculateVentilationEfficiency(ventilations, configuration.VentilationEfficiencyParameter1, configuration.VentilationEfficiencyParameter2);
            // Only finished breaths count, so one still in progress is skipped; the value is 0
            // when no breath has finished.
            LastVentilationVolume = ventilations.LastOrDefault(i => i.IsEnded)?.Volume ?? 0;

        }

        public static int CalculateAverageVolume(ICollection<Session.Ventilation> ventilations)
        {
            if (ventilations.Count > 0)
            {
                // Integer division truncates: volumes 500 and 501 average to 1001 / 2 = 500.
                return ventilations.Sum(v => v.Volume) / ventilations.Count;
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when there are fewer than two ventilations. Otherwise it compares each
        /// ventilation that is directly followed by another one (with compressions kept in the
        /// sequence) and returns the percentage of those pairs that were prompt.
        /// </summary>
        public static double SpeedVentilationPercent(ICollection<ICprAction> actions)
        {
            if (actions.OfType<Ventilation>().Count() < 2)
            {
                return 0;
            }
            var rightVentilation = 0.0;
            var slowVentilation = 0.0;

            // Only exact Ventilation and Compression types are kept, so an Inactivity between two
            // breaths does not separate them, while a compression does.
            var actionsFiltered = actions.Where(action => action.GetType() == typeof(Session.Ventilation) || action.GetType() == typeof(Compression)).ToList();

            for (int i = 0; i < actionsFiltered.Count - 1; i++)
            {
                var ventilation1 = actionsFiltered.ElementAt(i) as Session.Ventilation;
                if (ventilation1 == null)
                {
                    continue;
                }
                var ventilation2 = actionsFiltered.ElementAt(i + 1) as Session.Ventilation;
                if (ventilation2 == null)
                {
                    continue;
                }
                // Gap from the last reading of the first breath to the first reading of the
                // second: 1.5 s counts as prompt, 2.0 s or more as slow.
                var timeGap = (ventilation2.Data.First().DateTime - ventilation1.Data.Last().DateTime);
                if (2.0 <= timeGap.TotalSeconds)
                {
                    slowVentilation++;
                }
                else
                {
                    rightVentilation++;
                }

                // Skips the second breath of the pair, so V V V V yields the pairs (1,2) and
                // (3,4), not three overlapping pairs.
                i++;
            }

            return ((rightVentilation / (rightVentilation + slowVentilation)) * 100).Clamp(0, 100);
        }

        /// <summary>
        /// Volumes below c1 score linearly up to 100, volumes from c1 to c2 score 100, and volumes
        /// above c2 score (1000 - v) / (1000 - c2) * 100.
        /// </summary>
        public static double CalculateVentilationEfficiency(ICollection<Session.Ventilation> ventilations, double c1, double c2)
        {
            // Averages the per-breath scores and reports an average of 95 or more as 100; with no
            // breaths it returns 0. Example with c1 = 400 and c2 = 600: volumes 200, 500 and 800
            // score 50, 100 and (200 / 400) × 100 = 50, which averages to about 66.7.
            var effiiency = 0.0;
            if (ventilations.Count > 0)
            {
                foreach (var v in ventilations)
                {
                    var currentValue = v.Volume;
                    if (currentValue < c1)
                    {
                        // Dividing the int volume by the double c1 makes this floating-point
                        // division, so scores below c1 keep their fraction.
                        effiiency += (currentValue / c1) * 100;
                    }
                    else if (currentValue > c2)
                    {
                        effiiency += ((1000 - currentValue) / (1000 - c2)) * 100;
                    }
                    else
                    {
                        effiiency += 100;
                    }
                }

                effiiency /= ventilations.Count;
                return effiiency >= 95 ? 100 : effiiency;
            }

            return effiiency;
        }
        /// <summary>
        /// Percentage of breaths whose volume is at least c2 and below 700 − c1. Example: with c1 =
        /// 100 and c2 = 400, a 450 volume counts and a 600 volume does not. With no breaths it
        /// returns 0.
        /// </summary>
        public static double CalculateRightVentilationPercent(ICollection<Session.Ventilation> ventilations, double c1, double c2)
        {
            var right = 0.0;
            if (ventilations.Count > 0)
            {
                foreach (var v in ventilations)
                {
                    var currentValue = v.Volume;
                    if (c2 <= currentValue && currentValue < 700 - c1)
                    {
                        right += 100;
                    }
                }
                return right / ventilations.Count;
            }

            return right;
        }
    }
}
