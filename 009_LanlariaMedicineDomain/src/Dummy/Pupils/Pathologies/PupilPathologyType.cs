namespace Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies
{
    /// <summary>
    /// Pupil pathologies; Health is the default. The Damage names are the pathologies that the Core
    /// builds with no argument (left) and with true (right).
    /// </summary>
    public enum PupilPathologyType
    {
        Health,
        RightOptiNerveDamage,
        LeftOptiNerveDamage,
        RightOculomotorNerveInjury,
        LeftOculomotorNerveInjury,
        UnfriendlyPupilsReaction,
        DamageOculomotorNerve = LeftOculomotorNerveInjury,
        DamageOculomotorNerveAndIris = RightOculomotorNerveInjury,
        DamageOptiNerve = LeftOptiNerveDamage,
        DamageOptiNerveAndOculomotorNerve = RightOptiNerveDamage,
        Unfriendly = UnfriendlyPupilsReaction
    }
}
