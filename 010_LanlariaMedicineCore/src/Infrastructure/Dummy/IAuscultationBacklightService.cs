/*
 * Declares control of the auscultation backlight: a settable current state, turning it on for a
 * given auscultation type, and turning it off.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Dummy.AuscultationBacklight;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IAuscultationBacklightService
    {
        AuscultationBacklight CurrentState { get; set; }

        void TurnOn(AuscultationType auscultationType);

        void TurnOff();
    }
}
