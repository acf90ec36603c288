/*
 * Groups the actions of one CPR cycle, starting from an Inactivity, and passes each reading to the
 * most recent action. When that action ends and returns a follow-up, the follow-up is kept if it
 * is an Inactivity or already holds readings. A cycle ends once it contains a Ventilation and a
 * reading with non-zero compression arrives. AddData then returns a new Cycle seeded with that
 * reading for the caller to append, and otherwise returns null. The two counts are only handed on
 * to the next cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Lanlaria.Medicine.Domain.Cpr.Session
{
    public class Cycle
    {
        private readonly int compressionCount;
        private readonly int ventilationCount;
        private readonly List<ICprAction> cprActions;
        public IEnumerable<ICprAction> CprActions => cprActions;
        public IEnumerable<Compression> Compressions => cprActions.Where(action => action is Compression).Cast<Compression>();
        public IEnumerable<Ventilation> Ventilation => cprActions.Where(action => action is Ventilation).Cast<Ventilation>();
        public IEnumerable<Inactivity> Inactivity => cprActions.Where(action => action is Inactivity).Cast<Inactivity>();

        public Cycle(int compressionCount, int ventilationCount)
        {
            cprActions = new List<ICprAction> { new Inactivity() };
            this.compressionCount = compressionCount;
            this.ventilationCount = ventilationCount;
        }

        private int readingCount = 0;
        [CanBeNull]
        public Cycle AddData(ManekenData manekenData)
        {
            if (IsCycleEnded(manekenData))
            {
                var next = new Cycle(compressionCount, ventilationCount);
                // The seeding reading passes the new cycle's own end check, because that cycle has
                // no Ventilation yet, so its Inactivity turns it into the first Compression.
                next.AddData(manekenData);
                return next;
            }

            if (readingCount > 123)
            {
                Console.WriteLine();
            }
            readingCount++;
            var result = cprActions.Last().AddData(manekenData);
            // Only follow-ups that are an Inactivity or already hold data are appended; any other
            // empty action is dropped.
            if (result != null
                && (result is Inactivity || result.Data.Any()))
            {
                cprActions.Add(result);
                Console.WriteLine(cprActions.Count().ToString() + " " + result.Data.Count().ToString());
            }

            return null;
        }

        /// <summary>
        /// With a Ventilation in the cycle, a reading with compression 12 ends the cycle, while a
        /// reading with compression 0 keeps it going.
        /// </summary>
        private bool IsCycleEnded(ManekenData manekenData)
        {
            return cprActions.Count(action => action is Ventilation) != 0 && manekenData.Compression != 0;
        }
    }
}
