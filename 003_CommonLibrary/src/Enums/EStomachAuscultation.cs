/*
 * Stomach auscultation findings numbered 0 to 2; the default is Rumble.
 */
namespace CommonLibrary.Enums
{
    public enum EStomachAuscultation
    {
        Rumble = 0,
        Diarrhea = 1,
        Noises = 2,
    }
}
