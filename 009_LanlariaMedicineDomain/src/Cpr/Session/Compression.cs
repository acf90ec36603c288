/*
 * Tracks one chest compression as a two-phase state machine over manikin readings. AddData
 * forwards each reading to the current phase delegate and returns null while the compression goes
 * on, or returns the action that follows once it ends. In Pressure, a reading more than 5 below
 * the last stored one switches to Depressure and fixes Depth. In Depressure, a rise ends the
 * compression with Release set to the previous reading and starts a new Compression. A zero
 * reading ends it with a new Inactivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Lanlaria.Medicine.Domain.Cpr.Utils;

namespace Lanlaria.Medicine.Domain.Cpr.Session
{
    public class Compression : ICprAction
    {
        public bool IsEnded { get; private set; }
        private readonly List<ManekenData> data;
        public IEnumerable<ManekenData> Data => data;
        private Func<ManekenData, ICprAction> currentState;
        public int Depth { get; private set; }
        public int Release { get; private set; }

        public Compression()
        {
            data = new List<ManekenData>(100);
            currentState = Pressure;
        }

        /// <summary>
        /// Replays the given readings through the phases; any follow-up action they return is
        /// discarded.
        /// </summary>
        public Compression([NotNull] IEnumerable<ManekenData> data)
        {
            this.data = new List<ManekenData>();
            currentState = Pressure;
            foreach (var manekenData in data)
            {
                AddData(manekenData);
            }
        }

        public ICprAction AddData(ManekenData manekenData)
        {
            return currentState.Invoke(manekenData);
        }
        private ICprAction Pressure(ManekenData manekenData)
        {
            // With a last reading of 40, a new reading of 34 switches phase (34 + 5 = 39 < 40),
            // but 36 does not (41 is not below 40).
            if (data.NotEmpty() && (manekenData.Compression + 5 < data.Last().Compression))
            {
                currentState = Depressure;
                // Depth is the deepest reading of the push; small drops may come before this one.
                Depth = data.Max(i => i.Compression);
                // The reading that triggered the switch is fed to Depressure, so it is stored or
                // ends the compression under the new phase's rules.
                return currentState(manekenData);
            }
            data.Add(manekenData);
            return null;
        }
        private ICprAction Depressure(ManekenData manekenData)
        {
            if (data.NotEmpty())
            {
                // The rising reading is not kept here; it becomes the first reading of the next
                // compression.
                if (manekenData.Compression > data.Last().Compression)
                {
                    Release = data.Last().Compression;
                    IsEnded = true;
                    var result = new Compression();
                    result.AddData(manekenData);
                    return result;
                }
                // The zero reading is stored in this compression before it ends, and the returned
                // Inactivity starts empty.
                if (manekenData.Compression == 0)
                {
                    data.Add(manekenData);
                    IsEnded = true;
                    return new Inactivity();
                }
            }
            data.Add(manekenData);
            return null;
        }
    }
}
