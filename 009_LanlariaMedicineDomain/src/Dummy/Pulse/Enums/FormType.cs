/*
 * Pulse form kinds, with Normal as the default zero value.
 */
namespace Lanlaria.Medicine.Domain.Dummy.Pulse.Enums
{
    public enum FormType
    {
        Normal,
        Slow,
        Fast,
        TwoHumped,
        Hardness,
        Filament
    }
}
