/*
 * Scores a finished CPR session as four integer percentages held in Data, in the order total,
 * compression, ventilation and flow. Compression and ventilation scores come from static helpers
 * on the snapshot types. Those helpers are fed with actions gathered from the session cycles and
 * with coefficients from the shared snapshot configuration. The total is derived from the two
 * cached scores, so they must be computed before it. Flow is derived from the session time, the
 * time spent ventilating and the inactive time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Domain.Cpr.Session;
using Lanlaria.Medicine.Domain.Cpr.Snapshot;
using Lanlaria.Medicine.Domain.Cpr.Utils;

namespace Lanlaria.Medicine.Core.Cpr.Reporter
{
    public class EfficiencyTable
    {
        private int Total { get; set; }
        private int Compression { get; set; }
        private int Ventilation { get; set; }
        private int Flow { get; set; }

        /// <summary>
        /// Field initializers run before the constructor body, so the configuration is in place
        /// when the Calculate methods read it.
        /// </summary>
        private readonly Domain.Cpr.Snapshot.Configuration config = CprModuleConfiguration.GetInstance()
            .SnapshotConfiguration();
        public readonly List<int> Data = new List<int>();

        public EfficiencyTable(Domain.Cpr.Session.CprSession session)
        {

            // Primes the Compression and Ventilation properties, which CalculateTotal reads
            // instead of recomputing; without these two calls the total would be built from zeros.
            CalculateCompression(session);
            CalculateVentilation(session);

            Data.Add(CalculateTotal(session));
            Data.Add(CalculateCompression(session));
            Data.Add(CalculateVentilation(session));
            Data.Add(CalculateFlow(session));
        }

        /// <summary>
        /// The session argument is not read: the result depends only on the cached Compression and
        /// Ventilation values, weighted by the configured coefficients and truncated to int.
        /// </summary>
        private int CalculateTotal(Domain.Cpr.Session.CprSession session)
        {
            Total = (int)CprSessionSnapshot.CalculateReanimationEfficiency(
                Compression,
                Ventilation,
                config.CompressionTotalEfficiencyCoef,
                config.VentilationTotalEfficiencyCoef);
            return Total;
        }

        private int CalculateCompression(Domain.Cpr.Session.CprSession session)
        {
            var compressions = session.Cycles
                .SelectNestedCollections(cycle => cycle.Compressions)
                .ToList();

            var releaseEfficiency = CompressionSnapshot
                .CalculateRealeaseEfficiency(
                    compressions,
                    config.RealeaseEfficiencyParameter);

            var depthEfficiency = CompressionSnapshot
                .CalculateDepthEfficiency(
                    compressions,
                    config.DepthEfficiencyParameter);

            var rateEfficiency = CompressionSnapshot
                .CalculateRateEfficiency(
                    CompressionSnapshot.CalculateTotalRate(compressions),
                    config.CompressionRateEfficiencyParameter);

            var handPositionEfficiency = CompressionSnapshot.CalculateHandPositionEfficiency(
                CompressionSnapshot.CalculateRightHandPositionPercent(compressions));

            // Rounds to the nearest integer, while the ventilation, total and flow scores are
            // truncated by their casts, so 86.6 becomes 87 here but 86 there.
            Compression = (int)Math.Round(CompressionSnapshot.CalculateCompressionEfficiency(releaseEfficiency,
                depthEfficiency, rateEfficiency,
                handPositionEfficiency));
            return Compression;
        }

        private int CalculateVentilation(Domain.Cpr.Session.CprSession session)
        {
            var ventilations = session
                .Cycles
                .SelectNestedCollections(cycle => cycle.Ventilation).ToList();
            Ventilation =
                (int)VentilationSnapshot.CalculateVentilationEfficiency(ventilations,
                    config.VentilationEfficiencyParameter1, config.VentilationEfficiencyParameter2);

            return Ventilation;
        }

        private int CalculateFlow(Domain.Cpr.Session.CprSession session)
        {
            // Inactivity and ventilation periods are each summed as spans between their first and
            // last samples before being turned into a fraction of the session time.
            var inactivePeriod = CalculateActionsTime(session.Cycles.SelectNestedCollections(cycle => cycle.Inactivity).ToList());
            var ventilationTime = CalculateActionsTime(session.Cycles.SelectNestedCollections(cycle => cycle.Ventilation).ToList());
            Flow = (int)CprSessionSnapshot.CalculateFraction(session.Time, ventilationTime, inactivePeriod);
            return Flow;
        }

        /// <summary>
        /// Sums, over actions with at least two samples, the span from the first sample's timestamp
        /// to the last; actions with fewer samples add nothing, and an empty sequence gives
        /// TimeSpan.Zero. For example, spans of 2 s and 3.5 s give 5.5 s.
        /// </summary>
        private TimeSpan CalculateActionsTime(IEnumerable<ICprAction> actions)
        {
            return
                 actions
                     .Where(action => action.Data.Count() >= 2)
                     .Aggregate(
                         TimeSpan.Zero,
                         (current, action) => current + (action.Data.Last().DateTime - action.Data.First().DateTime));
        }
    }
}
