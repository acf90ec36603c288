namespace Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums
{
    /// <summary>
    /// Apex impulse localization; NotDefined is the default.
    /// </summary>
    public enum LocalizationUpperImpulseType
    {
        NotDefined,
        LaterallyDisplaced,
        Normal
    }
}
