/*
 * Computes the figures shown for a CPR session at one moment. The constructor reads
 * session.Current, which only Write sets. It builds the compression and ventilation snapshots from
 * the actions of the session's cycles. It then derives the cycle count, elapsed time, fraction
 * score, combined efficiency, time outside compressions and inactivity time. An action lasts from
 * its first to its last reading, so actions with one reading count as zero and gaps between
 * actions are never counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Lanlaria.Medicine.Domain.Cpr.Session;
using Lanlaria.Medicine.Domain.Cpr.Utils;

namespace Lanlaria.Medicine.Domain.Cpr.Snapshot
{
    public class CprSessionSnapshot
    {
        public int CyclesCount { get; set; }
        public TimeSpan Time { get; set; }
        public double Fraction { get; set; }
        public double ReanimationEfficiency { get; set; }
        public int CompressionCurrentValue { get; set; }
        public int VentilationCurrentValue { get; set; }
        public CompressionSnapshot CompressionSnapshot { get; private set; }
        public VentilationSnapshot VentilationSnapshot { get; private set; }
        public TimeSpan UnCompressionTime { get; set; }
        public TimeSpan InActivityTime { get; set; }

        public CprSessionSnapshot([NotNull] CprSession session, [NotNull] Configuration configuration)
        {
            CompressionCurrentValue = session.Current.Compression;
            VentilationCurrentValue = session.Current.Ventilation;
            // Compression figures get the session time as well, while ventilation figures depend
            // only on the ventilation actions and the configuration.
            CompressionSnapshot = new CompressionSnapshot(session.Cycles.
                SelectNestedCollections(cycle => cycle.Compressions).ToList(),
                session.Time,
                configuration);
            VentilationSnapshot = new VentilationSnapshot(
                session.Cycles.SelectNestedCollections(cycle => cycle.Ventilation).ToList(), configuration);
            CommonParameters(session);
            ReanimationEfficiency = CalculateReanimationEfficiency(CompressionSnapshot.CompressionEfficiency,
                VentilationSnapshot.Efficiency,
                configuration.CompressionTotalEfficiencyCoef,
                configuration.VentilationTotalEfficiencyCoef);
            UnCompressionTime = CalculateUnCompressionTime(session);
            InActivityTime = CalculateActionsTime(
                session.Cycles.SelectNestedCollections(cycle => cycle.Inactivity));
        }

        /// <summary>
        /// Adds up the duration of every action that is not a Compression, which covers both the
        /// inactivity and the ventilation periods.
        /// </summary>
        public static TimeSpan CalculateUnCompressionTime(CprSession session)
        {
            return CalculateActionsTime(session.Cycles.SelectNestedCollections(
                cycle => cycle.CprActions.Where(action => !(action is Compression))));
        }

        /// <summary>
        /// Takes the share of session time outside inactivity and ventilation as a percentage,
        /// clamps it to 40–70, and maps it through a fifth-degree polynomial. Example: 100 s in
        /// total with 25 s of ventilation and 25 s of inactivity gives 50%.
        /// </summary>
        public static double CalculateFraction(TimeSpan sessionTime, TimeSpan ventilationTime, TimeSpan inactivityTime)
        {
            var timeFraction = ((sessionTime - inactivityTime - ventilationTime).Ticks / (double)sessionTime.Ticks) * 100;
            timeFraction = timeFraction.Clamp(40, 70);
            return -21597.4805194 + 2099.6599999961204 * timeFraction -
                   80.38727272712245 * (timeFraction.Pow(2)) + 1.5123333333304254 * (timeFraction.Pow(3)) -
                   0.01396363636360826 * (timeFraction.Pow(4)) + 0.0000506666666665582900 * (timeFraction.Pow(5));
        }

        /// <summary>
        /// Weighted sum over 100, scaled by 1.1, and any result above 95 reported as 100. Example:
        /// efficiencies 80 and 60 with coefficients 50 and 50 give (4000 + 3000) / 100 = 70, then
        /// 77.
        /// </summary>
        public static double CalculateReanimationEfficiency(double compressionEff, double ventilationEff, double compCoef,
            double ventCoef)
        {
            var efficiency = (compressionEff * compCoef + ventilationEff * ventCoef) / 100;
            efficiency *= 1.1;
            return efficiency > 95 ? 100 : efficiency;
        }

        /// <summary>
        /// Gives the same total as InActivityTime, found by filtering CprActions by type instead of
        /// using Cycle.Inactivity.
        /// </summary>
        public static TimeSpan CalculateInactivityTime(CprSession session)
        {
            return CalculateActionsTime(
                session.Cycles.SelectNestedCollections(cycle => cycle.CprActions.Where(action => action is Inactivity)));
        }

        /// <summary>
        /// Time is read live, so while the session runs the fraction shifts with DateTime.Now even
        /// if no new readings arrive.
        /// </summary>
        void CommonParameters(CprSession session)
        {
            CyclesCount = session.Cycles.Count;
            Time = session.Time;
            var inactivityDuration = CalculateActionsTime(
                session.Cycles.SelectNestedCollections(cycle => cycle.Inactivity).ToList());
            var ventilationDuration =
                CalculateActionsTime(
                    session.Cycles.SelectNestedCollections(cycle => cycle.Ventilation).ToList());
            Fraction = CalculateFraction(Time, ventilationDuration, inactivityDuration);
        }

        /// <summary>
        /// Readings at 0 s and 2.5 s add 2.5 s; an action with a single reading adds nothing.
        /// </summary>
        private static TimeSpan CalculateActionsTime(IEnumerable<ICprAction> actions)
        {
            var duration = TimeSpan.Zero;
            foreach (var action in actions)
            {
                if (action.Data.Count() >= 2)
                {
                    duration += action.Data.Last().DateTime - action.Data.First().DateTime;
                }
            }

            return duration;
        }
    }
}
