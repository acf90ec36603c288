/*
 * Identifies one eye; Left is value 0 and thus the default.
 */
namespace Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies
{
    public enum EyeType
    {
        Left,
        Rigth
    }
}
