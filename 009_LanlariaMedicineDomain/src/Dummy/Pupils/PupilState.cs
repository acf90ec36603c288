/*
 * Holds the right and left pupil positions, both Normal at creation, with an extension that writes
 * one side chosen by EyeType.
 */
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Domain.Dummy.Pupils
{
    public class PupilState
    {
        public PupilPosition Rigth { get; set; }
        public PupilPosition Left { get; set; }

        public PupilState()
        {
            Rigth = PupilPosition.Normal;
            Left = PupilPosition.Normal;
        }

        public bool IsNormal()
        {
            return Left == PupilPosition.Normal && Rigth == PupilPosition.Normal;
        }
    }

    public static class PupilStateExtentions
    {
        public static void SetEyePosition(this PupilState current, PupilPosition position, EyeType eye)
        {
            // An EyeType other than Left or Rigth leaves the state unchanged.
            switch (eye)
            {
                case EyeType.Left:
                    current.Left = position;
                    break;
                case EyeType.Rigth:
                    current.Rigth = position;
                    break;
            }
        }
    }
}
