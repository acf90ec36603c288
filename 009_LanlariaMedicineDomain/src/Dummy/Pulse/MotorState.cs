/*
 * Motor switch state; On is value 0, so a default MotorState is On.
 */
namespace Lanlaria.Medicine.Domain.Dummy.Pulse
{
    public enum MotorState
    {
        On,
        Off
    }
}
