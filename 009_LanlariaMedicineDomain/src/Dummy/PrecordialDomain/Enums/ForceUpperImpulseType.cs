/*
 * Upper impulse force kinds, with NotDefined as the default value.
 */
namespace Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums
{
    public enum ForceUpperImpulseType
    {
        NotDefined,
        Reinforced,
        Normal,
        Negative
    }
}
