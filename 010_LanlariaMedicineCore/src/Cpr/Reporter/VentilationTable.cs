/*
 * Computes ventilation statistics for one CPR session as a list of eight integers. The constructor
 * runs each calculation in a fixed order; each step stores its value in a private property and
 * appends it to data. Volume thresholds come from the CPR module configuration snapshot.
 */
namespace Lanlaria.Medicine.Core.Cpr.Reporter
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Lanlaria.Medicine.Core.Configuration;

    using Domain.Cpr.Session;
    using Domain.Cpr.Utils;
    using Domain.Cpr.Snapshot;

    public class VentilationTable
    {
        private int AverageVolume { get; set; }
        private int VentilationTotalCount { get; set; }
        private int AdequateVolume { get; set; }
        private int AdequateVolumePercent { get; set; }
        private int InsufficientVolume { get; set; }
        private int OverrideVolume { get; set; }
        private int SpeedVentilationPercent { get; set; }
        private int Mistakes { get; set; }

        /// <summary>
        /// Field initializers run before the constructor body, so the thresholds are in place when
        /// the calculations start.
        /// </summary>
        private readonly Domain.Cpr.Snapshot.Configuration configuration = CprModuleConfiguration.GetInstance().SnapshotConfiguration();

        /// <summary>
        /// Position is the only key: 0 average volume, 1 total count, 2 adequate, 3 insufficient, 4
        /// over-volume, 5 speed percent, 6 adequate percent, 7 mistakes.
        /// </summary>
        public List<int> data = new List<int>();

        public VentilationTable(CprSession session)
        {
            data.Add(CalculateAverageVolume(session));
            data.Add(CalculateVentilationTotalCount(session));
            data.Add(CalculateAdequateVolume(session));
            data.Add(CalculateInsufficientVolume(session));
            data.Add(CalculateOverrideVolume(session));
            data.Add(CalculateSpeedVentilationPercent(session));
            data.Add(CalculateAdequateVolumePercent(session));
            // This step must stay after the insufficient and over-volume steps, because it sums
            // the properties they set; run earlier, it would add zeros.
            data.Add(CalculateMistakes());
        }

        private int CalculateVentilationTotalCount(CprSession session)
        {
            VentilationTotalCount = session.Cycles.SelectNestedCollections(cycle => cycle.Ventilation).Count();
            return VentilationTotalCount;
        }

        private int CalculateAverageVolume(CprSession session)
        {
            // Integer division truncates: volumes 500, 600 and 650 give 1750 / 3 = 583. With no
            // ventilations the average stays 0.
            var parts = session.Cycles.Sum(cycle => cycle.Ventilation.Count());
            if (parts > 0)
            {
                AverageVolume =session.Cycles.Sum(cycle => cycle.Ventilation.Sum(ventilation => ventilation.Volume)) / parts;

            }
            return AverageVolume;
        }

        private int CalculateAdequateVolume(CprSession session)
        {
            // Adequate means at least parameter 2 and below 700 minus parameter 1. With parameters
            // 100 and 400, that is 400 to 599. When parameter 2 is at most 700 minus parameter 1,
            // the adequate, insufficient and over-volume counts together cover every ventilation.
            AdequateVolume = session.Cycles.SelectNestedCollections(cycle => cycle.Ventilation)
                .Count(ventilation => configuration.VentilationEfficiencyParameter2 <= ventilation.Volume && ventilation.Volume < 700 - configuration.VentilationEfficiencyParameter1);
            return AdequateVolume;
        }

        private int CalculateAdequateVolumePercent(CprSession session)
        {
            AdequateVolumePercent =
                (int)VentilationSnapshot.CalculateRightVentilationPercent(session.Cycles.SelectNestedCollections(cycle => cycle.Ventilation)
                    .ToList(), configuration.VentilationEfficiencyParameter1, configuration.VentilationEfficiencyParameter2);
            return AdequateVolumePercent;
        }

        private int CalculateInsufficientVolume(CprSession session)
        {
            InsufficientVolume = session.Cycles.SelectMany(cycle => cycle.Ventilation, (cycle, ventilation) => ventilation)
                .Count(ventilation => ventilation.Volume < configuration.VentilationEfficiencyParameter2);
            return InsufficientVolume;
        }

        private int CalculateOverrideVolume(CprSession session)
        {
            // Over-volume starts exactly at the adequate upper bound, so a volume equal to 700
            // minus parameter 1 counts here.
            OverrideVolume = session.Cycles.SelectMany(cycle => cycle.Ventilation, (cycle, ventilation) => ventilation)
                .Count(ventilation => ventilation.Volume >= 700 - configuration.VentilationEfficiencyParameter1);
            return OverrideVolume;
        }

        private int CalculateSpeedVentilationPercent(CprSession session)
        {
            // This reads the cycles' CprActions, not their Ventilation lists, and the percentage
            // is truncated to int.
            SpeedVentilationPercent = (int)VentilationSnapshot.SpeedVentilationPercent(session.Cycles.SelectNestedCollections(cycle => cycle.CprActions).ToList());
            return SpeedVentilationPercent;
        }

        private int CalculateMistakes()
        {
            Mistakes = InsufficientVolume + OverrideVolume;
            return Mistakes;
        }
    }
}
