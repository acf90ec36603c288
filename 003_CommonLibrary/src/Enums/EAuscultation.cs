/*
 * Names the three auscultation targets, heart, lungs and stomach, numbered 0 to 2.
 */
namespace CommonLibrary.Enums
{
    public enum EAuscultation // Аускультация
    {
        HeartAuscultation = 0,
        LungsAuscultation = 1,
        StomachAuscultation = 2
    }
}
