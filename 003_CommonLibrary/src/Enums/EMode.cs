/*
 * Operating modes without explicit numbers, so None is 0, the default.
 */
namespace CommonLibrary.Enums
{
    public enum EMode
    {
        None,
        Reanimation,
        Diagnostics,
        Calibration
    }
}
