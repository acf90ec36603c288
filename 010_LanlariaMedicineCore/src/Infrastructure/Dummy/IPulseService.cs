/*
 * Disposable pulse control around a settable Pulse model. It has setters for rhythm mode,
 * frequency, form, hand and leg symmetry, filling and arterial pressure mode, plus calls to apply
 * a whole scenario, turn everything off or restore defaults.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pulse.Enums;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IPulseService : IDisposable
    {
        Lanlaria.Medicine.Domain.Dummy.Pulse.Pulse CurrentPulse { get; set; }

        void SetRhythmMode(bool isRhythm);

        void SetFrequency(int frequency);

        void SetForm(FormType formType);

        void SetHandsSymmetry(SymmertyHandsType symmertyHandsType);

        void SetLegsSymmetry(SymmertyLegsType symmertyLegsType);

        void SetFilling(bool value);

        /// <summary>
        /// Applies a complete Pulse model at once, unlike the per-field setters.
        /// </summary>
        void SetScenario(Lanlaria.Medicine.Domain.Dummy.Pulse.Pulse pulse);

        void TurnOffAll();

        void ResetDefaults();

        void SetArterialPressureMode(bool value);

        Lanlaria.Medicine.Domain.Dummy.Pulse.Pulse GetCurrentPulse();
    }
}
