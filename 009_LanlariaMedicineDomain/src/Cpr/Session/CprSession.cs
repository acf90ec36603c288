/*
 * Records one CPR training session: per-cycle compression and ventilation counts, start and stop
 * times, the latest reading and a list of cycles. The list starts with one empty cycle, so the
 * last cycle always exists. Start must come before Write. Write stores the reading as Current and
 * passes it to the last cycle, and appends the new cycle that comes back when a cycle ends. Time
 * is live until Stop is called. Stop throws if the session was never started or was already
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Domain.Cpr.Session
{
    public class CprSession
    {
        public int CycleCompressionCount { get; }
        public int CycleVentilationCount { get; }
        /// <summary>
        /// Newtonsoft skips these members, so serialization keeps only the counts, the start and
        /// stop times and the computed Time.
        /// </summary>
        [JsonIgnore]
        public string StudentName { get; set; }
        [JsonIgnore]
        public string StudentGroup { get; set; }
        [JsonIgnore]
        public IReadOnlyCollection<Cycle> Cycles => cycles;
        public DateTime? StartTime { get; private set; }
        public DateTime? StopTime { get; private set; }
        [JsonIgnore]
        public ManekenData Current { get; private set; }

        /// <summary>
        /// Zero before Start, measured against local DateTime.Now while running, and fixed once
        /// StopTime is set.
        /// </summary>
        public TimeSpan Time
        {
            get
            {
                if (StartTime.HasValue)
                {
                    if (StopTime.HasValue)
                    {
                        return StopTime.Value - StartTime.Value;
                    }
                    return DateTime.Now - StartTime.Value;
                }
                return TimeSpan.Zero;
            }
        }

        private readonly List<Cycle> cycles;

        public CprSession(int compressionCount, int ventilationCount)
        {
            CycleCompressionCount = compressionCount;
            CycleVentilationCount = ventilationCount;
            cycles = new List<Cycle>();
            cycles.Add(new Cycle(CycleCompressionCount, CycleVentilationCount));
        }

        /// <summary>
        /// Setting both times directly makes Time a fixed span, and a later Stop call would throw
        /// "Session ended".
        /// </summary>
        public CprSession(int compressionCount, int ventilationCount, DateTime start, DateTime stop) : this(compressionCount, ventilationCount)
        {
            StartTime = start;
            StopTime = stop;
        }

        public void Start()
        {
            StartTime = System.DateTime.Now;
        }

        public void Stop()
        {
            if (!StartTime.HasValue)
            {
                throw new InvalidOperationException("Session is not started");
            }
            if (StopTime.HasValue)
            {
                throw new InvalidOperationException("Session ended");
            }
            StopTime = DateTime.Now;
        }

        public void Write(ManekenData manekenData)
        {
            if (!StartTime.HasValue)
            {
                throw new InvalidOperationException("Session is not started");
            }
            Current = manekenData;
            // Cycle.AddData returns null while the current cycle continues, or the already seeded
            // next cycle.
            var result = cycles.Last().AddData(Current);
            if (result != null)
            {
                cycles.Add(result);
            }
        }
    }
}
