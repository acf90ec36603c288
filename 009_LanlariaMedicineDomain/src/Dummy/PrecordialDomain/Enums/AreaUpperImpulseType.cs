/*
 * Upper impulse area kinds; Lifted shares Spilled's value, NotDefined is default.
 */
namespace Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums
{
    public enum AreaUpperImpulseType
    {
        NotDefined,
        Spilled,
        Normal,
        Lifted = Spilled
    }
}
