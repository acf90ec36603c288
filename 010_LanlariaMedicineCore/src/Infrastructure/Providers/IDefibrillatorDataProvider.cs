/*
 * Publishes incoming DefibrillatorData through NewData and sends SendDefibrillatorData out through
 * Send.
 */
using System;
using Lanlaria.Medicine.Domain.Defibrillator;

namespace Lanlaria.Medicine.Core.Infrastructure.Providers
{
    public interface IDefibrillatorDataProvider
    {
        event Action<DefibrillatorData> NewData;
        void Send(SendDefibrillatorData sendDefibrillatorData);
    }
}
