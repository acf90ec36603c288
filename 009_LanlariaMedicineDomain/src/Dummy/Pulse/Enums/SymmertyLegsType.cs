/*
 * Leg values, None by default; Left and Right alias LeftLeg and RightLeg.
 */
namespace Lanlaria.Medicine.Domain.Dummy.Pulse.Enums
{
    public enum SymmertyLegsType
    {
        None,
        LeftLeg,
        RightLeg,
        Left = LeftLeg,
        Right = RightLeg
    }
}
