namespace SymeTix.DataAccessCore.Models.Sessions
{
    /// <summary>
    /// Mode of a built-in scenario; each scenario has its own.
    /// </summary>
    public enum EScenarioMode
    {
        ClinicalReanimation,
        ClinicalReanimationExam,
        VentilationFree,
        VentilationFreeExam,
        Precardial,
        Coma,
        BrokenLeg,
        ArterialBlood,
        ClinicalWithArterialBlood
    }
}
