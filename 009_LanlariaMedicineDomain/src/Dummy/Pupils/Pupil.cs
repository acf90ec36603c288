/*
 * Tracks both pupils and turns raw illumination readings into percentage changes against per-eye
 * normal levels. The current IPupilPathology maps these changes to a new state. CheckEyePosition
 * reports that state through PupilPositionChanged but never stores it, while Close, Normal and
 * Open set CurrentPupilState directly and report it. While the stored state is all Normal, small
 * deviations shift the normal levels by AdaptationPupilCoeff in the direction of the deviation.
 */
using System;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Dummy.Pupils
{
    public class Pupil
    {
        private readonly EyeConfiguration configuration = EyeConfiguration.GetInstance();

        private int normalRigthIllumination;
        private int normalLeftIllumination;

        public event Action<PupilState> PupilPositionChanged; 
        public PupilState CurrentPupilState { get; }

        public IPupilPathology Pathology { get; set; }

        public Pupil(int normalRigth, int normalLeft)
        {
            CurrentPupilState = new PupilState();
            normalRigthIllumination = normalRigth;
            normalLeftIllumination = normalLeft;
            Pathology = new HealthPupil();
            // The subscription happens only here, for this HealthPupil; a pathology assigned later
            // through the setter is not subscribed.
            Pathology.Counterbalanced += PathologyOnCounterbalanced;
        }

        private void PathologyOnCounterbalanced(PupilState pupilState)
        {
            PupilPositionChanged?.Invoke(pupilState);
        }

        public void CheckEyePosition(int inputRigthIllumination, int inputLeftIllumination)
        {
            // Example: input 130 with normal 100 gives 130 * 100 / 100 - 100 = 30; input 70 gives
            // -30.
            var rigthChange = CheckChange(inputRigthIllumination, normalRigthIllumination);
            var leftChange = CheckChange(inputLeftIllumination, normalLeftIllumination);

            Console.WriteLine($"Changes {leftChange}  {rigthChange}");

            // The pathology gets a copy, so this call leaves CurrentPupilState unchanged.
            var newState = new PupilState() { Left = CurrentPupilState.Left, Rigth = CurrentPupilState.Rigth };

            Pathology.GetReactCommand(newState, rigthChange, leftChange);
            // Listeners receive the copy after the pathology wrote into it. HealthPupil may
            // already have raised the event once for the same copy through Counterbalanced.
            PupilPositionChanged?.Invoke(newState);
            // Adaptation tests the stored state, which is all Normal initially and after Normal(),
            // not the newly computed one.
            if (CurrentPupilState.IsNormal())
            {
                if (rigthChange > 0 && rigthChange < configuration.DeviationAdaptationPupilValue)
                {
                    // Example: a normal level of 200 with coeff 0.05 rises by 10. A change of
                    // exactly 0, or one at or beyond the deviation limit, leaves the level alone.
                    normalRigthIllumination += (int)(normalRigthIllumination * configuration.AdaptationPupilCoeff);
                }

                if (rigthChange < 0 && rigthChange > -configuration.DeviationAdaptationPupilValue)
                {
                    normalRigthIllumination -= (int)(normalRigthIllumination * configuration.AdaptationPupilCoeff);
                }

                if (leftChange > 0 && leftChange < configuration.DeviationAdaptationPupilValue)
                {
                    normalLeftIllumination += (int)(normalLeftIllumination * configuration.AdaptationPupilCoeff);
                }

                if (leftChange < 0 && leftChange > -configuration.DeviationAdaptationPupilValue)
                {
                    normalLeftIllumination -= (int)(normalLeftIllumination * configuration.AdaptationPupilCoeff);
                }
            }
        }

        private static int CheckChange(int inputValue, int normalValue)
        {
            // Integer percent deviation, truncated toward zero: input 99 against 200 gives 49 -
            // 100 = -51. A zero normal value throws DivideByZeroException.
            return inputValue * 100 / normalValue - 100;
        }

        public void Close()
        {
            CurrentPupilState.Rigth = PupilPosition.Closed;
            CurrentPupilState.Left = PupilPosition.Closed;
            PupilPositionChanged?.Invoke(CurrentPupilState);
        }

        public void Normal()
        {
            CurrentPupilState.Rigth = PupilPosition.Normal;
            CurrentPupilState.Left = PupilPosition.Normal;
            PupilPositionChanged?.Invoke(CurrentPupilState);
        }

        public void Open()
        {
            CurrentPupilState.Rigth = PupilPosition.Open;
            CurrentPupilState.Left = PupilPosition.Open;
            PupilPositionChanged?.Invoke(CurrentPupilState);
        }
    }
}
