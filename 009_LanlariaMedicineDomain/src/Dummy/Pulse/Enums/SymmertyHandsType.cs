/*
 * Hand values, None by default; Left and Right alias LeftHand and RightHand.
 */
namespace Lanlaria.Medicine.Domain.Dummy.Pulse.Enums
{
    public enum SymmertyHandsType
    {
        None,
        LeftHand,
        RightHand,
        Left = LeftHand,
        Right = RightHand
    }
}
