/*
 * Disposable precordial control built around a settable Precordial model. It has setters for
 * frequency, three vessel-region flags, heartbeat type, three upper-impulse options and the heart
 * region view. Separate calls apply a whole scenario, turn everything off or restore defaults.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IPrecordialDomainService : IDisposable
    {
        Precordial CurrentPrecordial { get; set; }

        void SetFrequency(int frequency);

        void SetAscendingAorta(bool value);

        void SetPulmonaryTrunkRegion(bool value);

        void SetAbdominalAorta(bool value);

        void SetHeathbeat(HeartbeatType heartbeatType);

        void SetLocalizationUpperImpulse(LocalizationUpperImpulseType localizationUpperImpulseType);

        void SetForceUpperImpulse(ForceUpperImpulseType forceUpperImpulseType);

        void SetAreaUpperImpulse(AreaUpperImpulseType areaUpperImpulseType);

        void SetViewHeartRegion(ViewHeartRegionType heartRegionType);

        /// <summary>
        /// Takes a complete Precordial model in one call, as an alternative to the single-field
        /// setters above.
        /// </summary>
        void SetScenario(Precordial precordial);

        void TurnOffAll();

        void ResetDefaults();
    }
}
