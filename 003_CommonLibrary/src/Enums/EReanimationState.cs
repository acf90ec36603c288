/*
 * Scenario playback states; None is zero and therefore the default.
 */
namespace CommonLibrary.Enums
{
    public enum EReanimationState // Состояние сценария
    {
        None = 0,
        Stop = 1,
        Play = 2,
        Pause = 3,
        Process = 4
    }
}
