/*
 * Lung auscultation findings numbered 0 to 7; zero, the default, is NormalBreathSounds.
 */
namespace CommonLibrary.Enums
{
    public enum ELungsAuscultation
    {
        NormalBreathSounds = 0,
        BbronchialBreathing = 1,
        Crackling = 2,
        LargeBubblingRale = 3,
        SmallBubblingRale = 4,
        Bronchoobstruction = 5,
        Stridor = 6,
        PlevraNoise = 7,
    }
}
