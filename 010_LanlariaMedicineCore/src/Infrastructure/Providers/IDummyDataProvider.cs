/*
 * Dummy hardware source: one event per data kind, such as illumination, CPR, state, pump pressure,
 * pulse voltage, battery, arterial pressure, auscultation and video number. It also reports
 * availability as a flag and an event, and takes outgoing commands through AddCommand.
 */
using System;
using Lanlaria.Medicine.Domain.Cpr;
using Lanlaria.Medicine.Domain.Dummy;
using Lanlaria.Medicine.Domain.Dummy.BatteryCharge;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pupils;

namespace Lanlaria.Medicine.Core.Infrastructure.Providers
{
    public interface IDummyDataProvider
    {
        event Action<Illumination> IlluminationReceived;

        event Action<ManekenData> CprReceived;

        event Action<DummyState> DummyStateChanged;

        event Action<int> PumpPressureReceived;

        event Action<PulseVoltage> PulseVoltageReceived;

        /// <summary>
        /// The C in this event name is the Cyrillic letter, so subscribers must copy the name
        /// exactly; a Latin spelling will not compile.
        /// </summary>
        event Action<BatteryState> BatteryСhargeReceived;

        event Action<int> ArterialPressureReceived;

        event Action<int> AuscultationReceived;

        event Action<int> VideoNumberReceived;

        event Action<bool> AvailabilityChanged;

        bool IsAvailable { get; }

        void AddCommand(OutgoingHardwareCommand command);
    }
}
