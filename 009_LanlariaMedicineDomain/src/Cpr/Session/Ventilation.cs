/*
 * Collects the readings of one breath. Volume is the largest ventilation value stored, or 0 when
 * no reading is stored. A zero reading ends the breath with a new Inactivity, unless it arrives
 * within 500 ms of the first stored reading; then it is ignored and not stored. A rise of more
 * than 50 after a fall of more than 50 below the peak starts a new Ventilation, unless it comes
 * within 500 ms of the first reading; then it is stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Lanlaria.Medicine.Domain.Cpr.Utils;

namespace Lanlaria.Medicine.Domain.Cpr.Session
{
    public class Ventilation : ICprAction
    {
        private readonly List<ManekenData> data;
        public int Volume => Data.Any() ? Data.Max(i => i.Ventilation) : 0;
        public bool IsEnded { get; private set; }
        public IEnumerable<ManekenData> Data => data;

        public Ventilation()
        {
            data = new List<ManekenData>(300);
        }

        public Ventilation([NotNull] IEnumerable<ManekenData> data)
        {
            this.data = new List<ManekenData>(300);
            foreach (var manekenData in data)
            {
                AddData(manekenData);
            }
        }

        public ICprAction AddData(ManekenData manekenData)
        {
            if (manekenData.Ventilation == 0)
            {
                // The 500 ms window filters out brief dips to zero at the start of a breath. With
                // no stored data, a zero reading ends the breath at once.
                if (data.NotEmpty() && manekenData.DateTime - Data.First().DateTime < TimeSpan.FromMilliseconds(500))
                {
                    return null;
                }
                IsEnded = true;
                return new Inactivity();
            }
            // Peak 600, last 400, new 480: 600 > 530 and 480 > 450, so a second breath begins with
            // the 480 reading.
            if (Volume > manekenData.Ventilation + 50 && manekenData.Ventilation > Data.Last().Ventilation + 50)
            {
                if (data.NotEmpty() && manekenData.DateTime - Data.First().DateTime < TimeSpan.FromMilliseconds(500))
                {
                    data.Add(manekenData);
                    return null;
                }
                IsEnded = true;
                return new Ventilation(new[] { manekenData });
            }
            data.Add(manekenData);
            return null;

        }
    }
}
