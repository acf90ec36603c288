/*
 * Declares a single Send method that takes an outgoing message as bytes.
 */
namespace Drabevex.Medicine.Network.Abstractions.HardwareAbstractions
{
    public interface IHardwareSender
    {
        void Send(byte[] message);
    }
}
