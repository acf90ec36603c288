/*
 * Decides how healthy pupils react to percentage illumination changes and moves both eyes
 * together, writing the result into the passed state. A change strictly between the closing bounds
 * on either eye closes both. Failing that, a change below the opening minimum on either eye opens
 * both. Otherwise an open pupil closes and a closed one opens. Unequal sides are first reset to
 * Normal and reported through Counterbalanced.
 */
using System;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies
{
    public class HealthPupil : IPupilPathology
    {
        public event Action<PupilState> Counterbalanced; 
        public PupilPathologyType PathologyType { get; set; }
        private readonly EyeConfiguration configuration = EyeConfiguration.GetInstance();

        public HealthPupil()
        {
            PathologyType = PupilPathologyType.Health;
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

            // Closing wins: if the bounds were 20 and 50, a right change of 30 closes both even
            // when the left change is below the opening minimum.
            if (rigthChange > configuration.MinClosingPupilValue && rigthChange < configuration.MaxClosingPupilValue ||
                leftChange > configuration.MinClosingPupilValue && leftChange < configuration.MaxClosingPupilValue)
            {
                current.Rigth = PupilPosition.Closed;
                current.Left = PupilPosition.Closed;
                return newState;
            }

            if (rigthChange < configuration.MinOpeningPupilValue || leftChange < configuration.MinOpeningPupilValue)
            {
                current.Rigth = PupilPosition.Open;
                current.Left = PupilPosition.Open;
                return newState;
            }

            // After a counterbalance Rigth is Normal here, so without a bound match the pupils
            // stay Normal.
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
            current.Rigth = PupilPosition.Normal;
            current.Left = PupilPosition.Normal;
            Counterbalanced?.Invoke(current);
        }
    }
}
