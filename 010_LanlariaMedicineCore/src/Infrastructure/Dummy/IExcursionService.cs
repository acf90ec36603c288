/*
 * Disposable breathing control: a breathing flag and the current excursion, with calls to start or
 * stop breathing and to set the breathing rate.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy.Breath;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IExcursionService : IDisposable
    {
        bool IsBreath { get; set; }

        Excursion CurrentExcursion { get; set; }

        void Breath(bool isBreath);

        void SetBreathingRate(int rate);
    }
}
