namespace Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies
{
    /// <summary>
    /// Pupil pathologies; Health is the default.
    /// </summary>
    public enum PupilPathologyType
    {
        Health,
        RightOptiNerveDamage,
        LeftOptiNerveDamage,
        RightOculomotorNerveInjury,
        LeftOculomotorNerveInjury,
        UnfriendlyPupilsReaction
    }
}
