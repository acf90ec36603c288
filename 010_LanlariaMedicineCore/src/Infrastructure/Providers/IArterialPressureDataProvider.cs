/*
 * Starts pulsometry or palpation from a Pulsometry setting, stops arterial pressure, and publishes
 * pressure data as raw byte arrays.
 */
using System;
using Lanlaria.Medicine.Domain.ArterialPressure;

namespace Lanlaria.Medicine.Core.Infrastructure.Providers
{
    public interface IArterialPressureDataProvider
    {
        event Action<byte[]> PressureRecived;

        void StartPulsometry(Pulsometry pulsometry);

        void StartPalpation(Pulsometry pulsometry);

        void StopArterialPressure();
    }
}
