/*
 * Reports four session figures in Data: total duration, number of cycles, time without
 * compressions and inactivity time, all as whole numbers. The last two are obtained from static
 * helpers on the session snapshot and converted from TimeSpan to seconds.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Domain.Cpr.Snapshot;

namespace Lanlaria.Medicine.Core.Cpr.Reporter
{
    public class PauseTable
    {
        private int Total { get; set; }

        private int CyclesCount { get; set; }

        private int InactiveBlood { get; set; }

        private int InactiveTime { get; set; }

        public readonly List<int> Data = new List<int>();

        public PauseTable(Domain.Cpr.Session.CprSession session)
        {
            Data.Add(CalculateTotal(session));
            Data.Add(CalculateCyclesCount(session));
            Data.Add(CalculateInactiveBlood(session));
            Data.Add(CalculateInactiveTime(session));
        }

        private int CalculateTotal(Domain.Cpr.Session.CprSession session)
        {
            // The cast drops the fractional part, so 95.8 seconds becomes 95; the same truncation
            // applies to both pause figures below.
            Total = (int) session.Time.TotalSeconds;
            return Total;
        }

        private int CalculateCyclesCount(Domain.Cpr.Session.CprSession session)
        {
            CyclesCount = session.Cycles.Count;
            return CyclesCount;
        }

        private int CalculateInactiveBlood(Domain.Cpr.Session.CprSession session)
        {
            // The time without compressions comes from a different helper than the inactivity
            // figure below, so the two are reported separately.
            var bloodInactive = CprSessionSnapshot.CalculateUnCompressionTime(session);
            InactiveBlood = (int) bloodInactive.TotalSeconds;
            return InactiveBlood;
        }

        private int CalculateInactiveTime(Domain.Cpr.Session.CprSession session)
        {
            var timeInactive = CprSessionSnapshot.CalculateInactivityTime(session);
            InactiveTime = (int) timeInactive.TotalSeconds;
            return InactiveTime;
        }
    }
}
