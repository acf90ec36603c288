/*
 * Scenario identifiers; None is 8 rather than 0, so the default is HealthyBasic.
 */
namespace CommonLibrary.Enums
{
    public enum EScenario
    {
        HealthyBasic = 0,
        Manual = 1,
        ABII = 2,
        ABIII = 3,
        WPW= 4,
        TP = 5,
        Fibril = 6,
        GPTah = 7,
        None = 8
    }
}
