/*
 * Holds one long value for the left hand and one for the right.
 */
namespace Lanlaria.Medicine.Domain.Dummy.Pulse
{
    public class PulseVoltage
    {
        public long LeftHandValue { get; set; }
        public long RightHandValue { get; set; }
    }
}
