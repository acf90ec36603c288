/*
 * Variety states of Ekg, with None as value 0 and so the default.
 */
namespace Lanlaria.Medicine.Domain.Defibrillator
{
    public enum VarietyEkgStates
    {
        None,
        Norm,
        Base,
        Ab2,
        Ab3,
        Vpv,
        Tp,
        JTax,
        Fibrillation,
        Climb,
        DepressionSt,
        Tela,
        Ab2Mobitz
    }
}
