/*
 * Produces the header strings of a session report in Data: the session start date, the manikin
 * number, the student's group and name, and a line saying whether the manikin counts as revived.
 * The revival line builds compression and ventilation snapshot objects over the actions in the
 * session cycles. It then combines their efficiencies with the configured coefficients and
 * compares the result with a fixed threshold of 80.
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
    public class HeadTable
    {
        private DateTime StartTime { get; set; }

        private string ManekenNumber { get; set; }

        private string StudentName { get; set; }

        private string StudentGroup { get; set; }

        private string IsDummyAlived { get; set; }

        private readonly Domain.Cpr.Snapshot.Configuration config = CprModuleConfiguration.GetInstance()
            .SnapshotConfiguration();

        public readonly List<string> Data = new List<string>();

        public HeadTable(Domain.Cpr.Session.CprSession session)
        {
            // Readers of Data depend on position; note that the group comes before the name.
            Data.Add(CalculateStartTime(session));
            Data.Add(CalculateManekenNumber(session));
            Data.Add(SetStudentGroup(session));
            Data.Add(SetStudentName(session));
            Data.Add(CalculateTotalEff(session));
        }

        /// <summary>
        /// The combined efficiency is truncated to int before the comparison, so a score of 79.9
        /// becomes 79 and the manikin is reported as not revived, while 80 or above reports it as
        /// revived. The two result texts are fixed Russian phrases, not taken from configuration.
        /// </summary>
        private string CalculateTotalEff(Domain.Cpr.Session.CprSession session)
        {
            // Built from the session's compressions, its duration and the configuration; only its
            // CompressionEfficiency is used below.
            var compression = new CompressionSnapshot(
                session.Cycles
                    .SelectNestedCollections(cycle => cycle.Compressions)
                    .ToList(),
                session.Time,
                config);

            // Only the Efficiency of this snapshot feeds the revival score.
            var ventillation = new VentilationSnapshot(
                session.Cycles
                    .SelectNestedCollections(cycle => cycle.Ventilation).ToList(), config);


            if ((int) CprSessionSnapshot.CalculateReanimationEfficiency(
                    compression.CompressionEfficiency, 
                    ventillation.Efficiency,
                    config.CompressionTotalEfficiencyCoef,
                    config.VentilationTotalEfficiencyCoef) >= 80)
            {IsDummyAlived = "Манекен оживлен";}
            else
            {IsDummyAlived = "Манекен не оживлен";}
            return IsDummyAlived;
        }

        private int CalculateCompressionEff(Domain.Cpr.Session.CprSession session)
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


            return (int)Math.Round(CompressionSnapshot
                .CalculateCompressionEfficiency(
                    releaseEfficiency,
                    depthEfficiency, rateEfficiency,
                    handPositionEfficiency));
        }


        private int CalculateVentilationEff(Domain.Cpr.Session.CprSession session)
        {
            var ventilations = session
                .Cycles
                .SelectNestedCollections(cycle => cycle.Ventilation).ToList();

            return (int)VentilationSnapshot.CalculateVentilationEfficiency(ventilations,
                config.VentilationEfficiencyParameter1, config.VentilationEfficiencyParameter2);

        }

        /// <summary>
        /// When the session has no start time, StartTime keeps its default value of
        /// DateTime.MinValue and that date is formatted instead. The D format is the long date
        /// pattern of the current culture, so the text depends on the thread's culture and carries
        /// no time of day.
        /// </summary>
        private string CalculateStartTime(Domain.Cpr.Session.CprSession session)
        {
            if (session.StartTime != null) StartTime = session.StartTime.Value;
            return StartTime.ToString("D");
        }

        private string CalculateManekenNumber(Domain.Cpr.Session.CprSession session)
        {
            return ManekenNumber;
        }

        /// <summary>
        /// The session's name is passed into Data unchanged, null included.
        /// </summary>
        private string SetStudentName(Domain.Cpr.Session.CprSession session)
        {
            StudentName = session.StudentName;
            return StudentName;
        }

        /// <summary>
        /// The session's group is passed into Data unchanged, null included.
        /// </summary>
        private string SetStudentGroup(Domain.Cpr.Session.CprSession session)
        {
            StudentGroup = session.StudentGroup;
            return StudentGroup;
        }
    }
}
