/*
 * Summarises the compressions of a CprSession into a fixed sequence of figures for a report. The
 * constructor runs the calculations in a set order and appends each result to Data, so consumers
 * read the figures by position. The order is: total, correct, incorrect, correct hand position,
 * wrong hand position, incomplete release, ratio, rate percent, correct percent, depth percent,
 * hand position percent. Some steps store counts in private properties that later steps read,
 * which is why this order matters. Thresholds come from the snapshot configuration read when the
 * table is created.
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
    public class CompressionTable
    {
        private int RightCompressionsCount { get; set; }

        private int TotalCompressionsCount { get; set; }

        private int RightCompressionsPercent { get; set; }

        private double AverageDepth { get; set; }

        private double AverageDepthPercent { get; set; }

        private int RightHandPosition { get; set; }

        private int RightHandPositionPercent { get; set; }

        private int WrongHandPosition { get; set; }

        private int IncompleteRelease { get; set; }

        private string Ratio { get; set; }

        private double AverageFrecuency { get; set; }

        private double AverageFrecuencyPercent { get; set; }

        private readonly Lanlaria.Medicine.Domain.Cpr.Snapshot.Configuration config = CprModuleConfiguration.GetInstance().SnapshotConfiguration();

        public readonly List<object> Data = new List<object>();

        public CompressionTable(CprSession session)
        {
            Data.Add(CalculateTotalCompressionsCount(session));
            // This must run before the false count and the correct percent, since both read
            // RightCompressionsCount.
            Data.Add(CalculateRightCompressionsCount(session));
            Data.Add(CalculateFalseCompressionCount(session));
            Data.Add(CalculateRightHandPosition(session));
            Data.Add(CalculateWrongHandPosition(session));
            Data.Add(CalculateIncompleteRelease(session));
            Data.Add(CalculateRatio(session));
            Data.Add(CalculateAverageFrecuencyPercent(session));
            Data.Add(CalculateRightCompressionsPercent(session));
            Data.Add(CalculateAverageDepthPercent(session));
            Data.Add(CalculateRightHandPositionPercent(session));
        }

        private int CalculateTotalCompressionsCount(CprSession session)
        {
            // The value is also stored for CalculateRightCompressionsPercent, which returns 0 when
            // it is 0.
            TotalCompressionsCount = session.Cycles.SelectNestedCollections(cycle => cycle.Compressions).Count();

            return TotalCompressionsCount;
        }

        private double CalculateAverageFrecuency(CprSession session)
        {
            // Gives compressions per minute over the whole session time: 100 compressions in 50
            // seconds give 60 * 100 / 50 = 120. The result is truncated before it is returned.
            AverageFrecuency = 60 * session.Cycles.Sum(cycle => cycle.Compressions.Count()) / session.Time.TotalSeconds;

            return (int)AverageFrecuency;
        }
        
        private double CalculateAverageFrecuencyPercent(CprSession session)
        {
            AverageFrecuencyPercent = (int)CompressionSnapshot.CalculateRatePercent(session.Cycles.SelectNestedCollections(cycle => cycle.Compressions).ToList());

            return AverageFrecuencyPercent;
        }

        private int CalculateRightCompressionsCount(CprSession session)
        {
            foreach (var compression in session.Cycles.SelectNestedCollections(cycle => cycle.Compressions))
            {
                // A compression counts as correct when its depth reaches 30 minus
                // DepthEfficiencyParameter (with 5, at least 25) and at least one of its samples
                // reports Hands as true.
                if (compression.Depth >= 30 - config.DepthEfficiencyParameter && compression.Data.Any(manekenData => manekenData.Hands))
                {
                    // The counter starts at zero and is filled only once, because the constructor
                    // calls this method a single time.
                    RightCompressionsCount++;
                }
            }

            return RightCompressionsCount;
        }

        private int CalculateRightCompressionsPercent(CprSession session)
        {
            if (TotalCompressionsCount == 0)
            {
                return 0;
            }

            // The percent is truncated to an integer: 37 correct out of 50 gives 74.
            RightCompressionsPercent = (int) ((double) RightCompressionsCount / TotalCompressionsCount * 100);

            return RightCompressionsPercent;
        }

        private int CalculateFalseCompressionCount(CprSession session)
        {
            // Counts every compression that failed the depth or hands test in
            // CalculateRightCompressionsCount.
            return session.Cycles.SelectNestedCollections(cycle => cycle.Compressions).Count() - RightCompressionsCount;
        }

        private double CalculateAverageDepth(CprSession session)
        {
            var size = session.Cycles.Sum(cycle => cycle.Compressions.Count());

            var value = session.Cycles.Sum(cycle => cycle.Compressions.Sum(compression => compression.Depth));

            // A session with no compressions yields 0 instead of dividing by zero.
            if (size != 0)
            {
                AverageDepth = (double) value / size;

                return AverageDepth;
            }
            else
            {
                return 0;
            }
        }

        private double CalculateAverageDepthPercent(CprSession session)
        {
            AverageDepthPercent = CompressionSnapshot.CalculateRightDepthPercent(session.Cycles.SelectNestedCollections(cycle => cycle.Compressions).ToList(), config.DepthEfficiencyParameter);

            return AverageDepthPercent;
        }

        private int CalculateRightHandPosition(CprSession session)
        {
            // Every sample of a compression must report Hands as true, and a compression with no
            // samples also counts. CalculateWrongHandPosition counts any sample with Hands false,
            // so the two counts always add up to the total.
            RightHandPosition = session.Cycles.SelectMany(cycle => cycle.Compressions, (cycle, compression) => compression).Count(
                compression => compression.Data.All(manekenData => manekenData.Hands));

            return RightHandPosition;
        }

        private int CalculateRightHandPositionPercent(CprSession session)
        {
            RightHandPositionPercent = (int)CompressionSnapshot.CalculateRightHandPositionPercent(session.Cycles.SelectNestedCollections(cycle => cycle.Compressions).ToList());

            return RightHandPositionPercent;
        }

        private int CalculateWrongHandPosition(CprSession session)
        {
            foreach (var cycle in session.Cycles)
            {
                foreach (var compression in cycle.Compressions)
                {
                    if (compression.Data.Any(manekenData => !manekenData.Hands))
                    {
                        WrongHandPosition++;
                    }
                }
            }

            return WrongHandPosition;
        }

        private int CalculateIncompleteRelease(CprSession session)
        {
            // A release at or above RealeaseEfficiencyParameter is counted as incomplete.
            IncompleteRelease = session.Cycles.SelectMany(cycle => cycle.Compressions, (cycle, compression) => compression).Count(
                compression => compression.Release >= config.RealeaseEfficiencyParameter);

            return IncompleteRelease;
        }

        private string CalculateRatio(CprSession session)
        {
            var sumVentilations = session.Cycles.Sum(cycle => cycle.Ventilation.Count());
            
            var sumCompressions = session.Cycles.Sum(cycle => cycle.Compressions.Count());

            // Uses integer averages per cycle, with ventilations first: 10 ventilations and 150
            // compressions over 5 cycles give "2:30". A session with no cycles throws
            // DivideByZeroException here.
            Ratio = sumVentilations / session.Cycles.Count + ":" + sumCompressions / session.Cycles.Count;
            return Ratio;
        }
    }
}
