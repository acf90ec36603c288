/*
 * Decides pupil reactions when one optic nerve is damaged. The damaged side's own illumination
 * change is ignored, while a change on the other side still moves both pupils together. Results
 * are written into the passed state using the healthy case's rules, and counterbalancing does
 * nothing.
 */
using System;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies
{
    public class OptiNerveDamagePathology : IPupilPathology
    {
        public event Action<PupilState> Counterbalanced;
        public PupilPathologyType PathologyType { get; set; }
        private readonly EyeConfiguration configuration = EyeConfiguration.GetInstance();

        public OptiNerveDamagePathology(bool right = false)
        {
            PathologyType = right ? PupilPathologyType.RightOptiNerveDamage : PupilPathologyType.LeftOptiNerveDamage;
        }

        public PupilState GetReactCommand(PupilState current, int rigthChange, int leftChange)
        {
            // The returned object is a new all-Normal state; the decision itself is written into
            // current.
            var newState = new PupilState();
            if (current.Rigth != current.Left)
            {
                CounterbalanceEyes(current);
            }

            // Each eye's change counts only if that eye is not the damaged one. With right damage,
            // a right change inside the closing bounds is ignored, but the same left change closes
            // both pupils.
            if (rigthChange > configuration.MinClosingPupilValue && rigthChange < configuration.MaxClosingPupilValue &&
                PathologyType != PupilPathologyType.RightOptiNerveDamage ||
                leftChange > configuration.MinClosingPupilValue && leftChange < configuration.MaxClosingPupilValue && PathologyType != PupilPathologyType.LeftOptiNerveDamage)
            {
                current.Rigth = PupilPosition.Closed;
                current.Left = PupilPosition.Closed;
                return newState;
            }

            // Opening uses the same exclusion, so a change below the minimum on the damaged side
            // alone does not open the pupils here.
            if (rigthChange < configuration.MinOpeningPupilValue && PathologyType != PupilPathologyType.RightOptiNerveDamage || 
                leftChange < configuration.MinOpeningPupilValue && PathologyType != PupilPathologyType.LeftOptiNerveDamage)
            {
                current.Rigth = PupilPosition.Open;
                current.Left = PupilPosition.Open;
                return newState;
            }

            // This is also reached when only the damaged side's change matched a bound, so that
            // case still toggles both pupils.
            switch (current.Rigth)
            {
                case PupilPosition.Closed:
                    current.Rigth = PupilPosition.Open;
                    current.Left = PupilPosition.Open;
                    break;
                case PupilPosition.Open:
                    current.Rigth = PupilPosition.Closed;
                    current.Left = PupilPosition.Closed;
                    break;
                case PupilPosition.Normal:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return newState;
        }

        public void CounterbalanceEyes(PupilState current)
        {
        }
    }
}
