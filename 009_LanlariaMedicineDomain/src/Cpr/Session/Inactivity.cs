/*
 * Collects readings in which the manikin shows neither compression nor ventilation. Compression is
 * checked first, so a reading that has both values starts a Compression seeded with it. A reading
 * with only ventilation starts a Ventilation. Readings where both are zero are stored, and null is
 * returned.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Lanlaria.Medicine.Domain.Cpr.Session
{
    public class Inactivity : ICprAction
    {
        public bool IsEnded { get; private set; }
        private readonly List<ManekenData> data;
        public IEnumerable<ManekenData> Data => data;

        public Inactivity()
        {
            data = new List<ManekenData>();
        }
        /// <summary>
        /// Replays the readings; any follow-up action produced during the replay is discarded.
        /// </summary>
        public Inactivity([NotNull] IEnumerable<ManekenData> manekenDatas)
        {
            data = new List<ManekenData>();
            foreach (var manekenData in manekenDatas)
            {
                AddData(manekenData);
            }
        }

        public ICprAction AddData(ManekenData manekenData)
        {
            if (manekenData.Compression != 0)
            {
                IsEnded = true;
                return new Compression(new[] { manekenData });
            }
            if (manekenData.Ventilation != 0)
            {
                IsEnded = true;
                return new Ventilation(new[] { manekenData });
            }
            data.Add(manekenData);
            return null;
        }
    }
}
