/*
 * Defibrillator modes; Defibrillation is another name for Defibrillator, value 0.
 */
namespace Lanlaria.Medicine.Domain.Defibrillator
{
    public enum DefibrillatorStates
    {
        Defibrillator,
        Stimulant,
        Monitor,
        Off,
        Cpr,
        Defibrillation = Defibrillator
    }
}
