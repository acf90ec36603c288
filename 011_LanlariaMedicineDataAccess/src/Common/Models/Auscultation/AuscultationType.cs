namespace Lanlaria.Medicine.Common.Models.Auscultation
{
    /// <summary>
    /// Auscultation area of a dot, a pathology or a sound. The numbers are stored in the database and
    /// in Configs/AuscultationLightsConfiguration.conf; 3 is the mixed heart and lung set. The names
    /// after the first block are other callers' names for the same areas.
    /// </summary>
    public enum AuscultationType
    {
        None,
        Heart,
        Lungs,
        Scenario,
        HeartInFront,
        Intestines,
        CarotidArtery,
        Armpit,
        InternalRegion,
        GolosForm1Variant,
        GolosForm3Variant,
        LensTon1,
        LensTon2,
        AuscultationOff = None,
        Lung = Lungs,
        HumanEnvironment = Scenario,
        Intestine = Intestines
    }
}
