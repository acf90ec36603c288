/*
 * Decides pupil reactions when one oculomotor nerve is injured. Only the pupil on the side
 * opposite the injury named by PathologyType changes; the injured side keeps its position. The
 * pupil that can move follows the same closing-bounds, opening-minimum and toggle rules as in the
 * healthy case, written into the passed state. Counterbalancing does nothing here, so unequal
 * sides stay unequal and this class never raises Counterbalanced.
 */
using System;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies
{
    public class OculomotorNerveInjuryPatology : IPupilPathology
    {
        public event Action<PupilState> Counterbalanced;
        public PupilPathologyType PathologyType { get; set; }
        private readonly EyeConfiguration configuration = EyeConfiguration.GetInstance();

        /// <summary>
        /// Omitting the argument or passing false selects the left-side injury.
        /// </summary>
        public OculomotorNerveInjuryPatology(bool right = false)
        {
            PathologyType = right ? PupilPathologyType.RightOculomotorNerveInjury : PupilPathologyType.LeftOculomotorNerveInjury;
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

            // Example: with a right injury, a right change inside the closing bounds closes only
            // the left pupil, and the right one stays as it was.
            if (rigthChange > configuration.MinClosingPupilValue && rigthChange < configuration.MaxClosingPupilValue ||
                leftChange > configuration.MinClosingPupilValue && leftChange < configuration.MaxClosingPupilValue)
            {
                // With a right injury only Left moves, and with a left injury only Rigth moves.
                // Any other PathologyType assigned through the public setter changes nothing here,
                // and the method returns without moving either pupil.
                switch (PathologyType)
                {
                    case PupilPathologyType.RightOculomotorNerveInjury:
                        current.Left = PupilPosition.Closed;
                        break;
                    case PupilPathologyType.LeftOculomotorNerveInjury:
                        current.Rigth = PupilPosition.Closed;
                        break;
                }

                return newState;
            }

            if (rigthChange < configuration.MinOpeningPupilValue || leftChange < configuration.MinOpeningPupilValue)
            {
                switch (PathologyType)
                {
                    case PupilPathologyType.RightOculomotorNerveInjury:
                        current.Left = PupilPosition.Open;
                        break;
                    case PupilPathologyType.LeftOculomotorNerveInjury:
                        current.Rigth = PupilPosition.Open;
                        break;
                }

                return newState;
            }

            // Toggles the moving side: Closed becomes Open, Open becomes Closed and Normal stays
            // Normal. An undefined enum value throws; an unrelated PathologyType skips both
            // branches.
            if (PathologyType == PupilPathologyType.RightOculomotorNerveInjury)
            {
                switch (current.Left)
                {
                    case PupilPosition.Closed:
                        current.Left = PupilPosition.Open;
                        break;
                    case PupilPosition.Open:
                        current.Left = PupilPosition.Closed;
                        break;
                    case PupilPosition.Normal:
                        current.Left = PupilPosition.Normal;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else if (PathologyType == PupilPathologyType.LeftOculomotorNerveInjury)
            {
                switch (current.Rigth)
                {
                    case PupilPosition.Closed:
                        current.Rigth = PupilPosition.Open;
                        break;
                    case PupilPosition.Open:
                        current.Rigth = PupilPosition.Closed;
                        break;
                    case PupilPosition.Normal:
                        current.Rigth = PupilPosition.Normal;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return newState;
        }

        public void CounterbalanceEyes(PupilState current)
        {
        }
    }
}
