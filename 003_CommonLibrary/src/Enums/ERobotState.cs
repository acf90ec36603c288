/*
 * Robot state values 0 to 4; None is zero, the default.
 */
namespace CommonLibrary.Enums
{
    public enum ERobotState
    {
        None = 0,
        Reanimation = 1,
        Alive = 2,
        Dead = 3,
        Defibrilation = 4
    }
}
