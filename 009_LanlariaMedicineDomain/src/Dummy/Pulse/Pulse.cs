/*
 * Holds pulse settings and a list of six motor on/off flags, all true initially.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Domain.Dummy.Pulse.Enums;

namespace Lanlaria.Medicine.Domain.Dummy.Pulse
{
    public class Pulse
    {
        public Pulse(int frequency)
        {
            Frequency = frequency;
        }

        public bool IsFilling { get; set; } = true;
        public bool IsNotRhythm { get; set; }
        public int Frequency { get; set; }
        public FormType FormType { get; set; }
        public SymmertyHandsType SymmertyHandsType { get; set; }
        public SymmertyLegsType SymmertyLegsType { get; set; }
        List<bool> motorState = new List<bool>(6) {true, true, true, true, true, true};

        public void SetMotorState(List<bool> states)
        {
            // Keeps the caller's list by reference, so the caller's later edits to it are seen
            // here.
            motorState = states;
        }

        public List<bool> GetMotorStates()
        {
            // Returns a copy, so callers cannot change the stored flags through the result.
            return new List<bool>(motorState);
        }
    }
}
