namespace Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums
{
    /// <summary>
    /// Apex impulse localization; NotDefined is the default. The precordial command names the
    /// three by the place of the impulse: none, the apex of the heart (normal) or the right
    /// ventricle (displaced).
    /// </summary>
    public enum LocalizationUpperImpulseType
    {
        NotDefined,
        LaterallyDisplaced,
        Normal,
        None = NotDefined,
        ApexHeart = Normal,
        RightVeterculHeart = LaterallyDisplaced
    }
}
