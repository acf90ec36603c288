/*
 * Maps an EKG rhythm state to the heart sound for it. Most states map to the member of the same
 * name. WPW and WPWAlive both map to WPW. Every state without a case, including Basic, Asystol and
 * Death, falls to Death.
 */
namespace CommonLibrary.Enums
{
    public static class ReanimationToAuscultationConverter
    {
        public static EHeartAuscultation ConvertToHeart(EEkgState ekgState)
        {
            
            switch (ekgState)
            {
                case EEkgState.ABII:
                    return EHeartAuscultation.ABII;
                case EEkgState.ABIII:
                    return EHeartAuscultation.ABIII;
                case EEkgState.Fibrilation:
                    return EHeartAuscultation.Fibrilation;
                case EEkgState.GTah:
                    return EHeartAuscultation.GTah;
                case EEkgState.GPTah:
                    return EHeartAuscultation.GPTah;
                case EEkgState.TP:
                    return EHeartAuscultation.TP;
                case EEkgState.WPW:
                case EEkgState.WPWAlive:
                    return EHeartAuscultation.WPW;
                case EEkgState.Normal:
                    return EHeartAuscultation.Normal;
                default:
                    return EHeartAuscultation.Death;
            }
        }
    }
}
