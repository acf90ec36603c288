/*
 * Maps a requested target (closed, open or normal) and an eye's current position to a command, and
 * writes the eye's resulting position into the state. Each call moves at most one step along
 * Closed, Normal, Open, so going from one end to the other takes two calls. When the eye is
 * already at the target, the command is Normal.
 */
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Domain.Dummy.Pupils
{
    public static class PupilHelper
    {
        /// <summary>
        /// Example: Open returns Closed and records Normal; Normal returns Closed and records
        /// Closed; Closed returns Normal and stays Closed.
        /// </summary>
        public static PupilPosition GetClosingCommand(PupilState current, PupilPosition position, EyeType eye)
        {
            var command = PupilPosition.Normal;
            switch (position)
            {
                case PupilPosition.Open:
                    command = PupilPosition.Closed;
                    position = PupilPosition.Normal;
                    break;
                case PupilPosition.Closed:
                    command = PupilPosition.Normal;
                    break;
                case PupilPosition.Normal:
                    command = PupilPosition.Closed;
                    position = PupilPosition.Closed;
                    break;
            }

            current.SetEyePosition(position, eye);
            return command;
        }

        /// <summary>
        /// Example: Normal returns Open and records Open; Open returns Normal; Closed returns Open
        /// and records Normal.
        /// </summary>
        public static PupilPosition GetOpeningCommand(PupilState current, PupilPosition position, EyeType eye)
        {
            var command = PupilPosition.Normal;
            switch (position)
            {
                case PupilPosition.Normal:
                    position = PupilPosition.Open;
                    command = PupilPosition.Open;
                    break;
                case PupilPosition.Open:
                    command = PupilPosition.Normal;
                    break;
                case PupilPosition.Closed:
                    command = PupilPosition.Open;
                    position = PupilPosition.Normal;
                    break;
            }

            current.SetEyePosition(position, eye);
            return command;
        }

        /// <summary>
        /// Either end returns the command toward the middle and records Normal; Normal returns
        /// Normal.
        /// </summary>
        public static PupilPosition GetNormalCommand(PupilState current, PupilPosition position, EyeType eye)
        {
            var command = PupilPosition.Normal;
            switch (position)
            {
                case PupilPosition.Normal:
                    command = PupilPosition.Normal;
                    break;
                case PupilPosition.Open:
                    command = PupilPosition.Closed;
                    position = PupilPosition.Normal;
                    break;
                case PupilPosition.Closed:
                    command = PupilPosition.Open;
                    position = PupilPosition.Normal;
                    break;
            }

            current.SetEyePosition(position, eye);

            return command;
        }
    }
}
