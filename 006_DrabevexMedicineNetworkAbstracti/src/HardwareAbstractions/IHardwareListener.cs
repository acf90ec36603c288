/*
 * Declares one event that delivers incoming data as raw byte arrays.
 */
using System;

namespace Drabevex.Medicine.Network.Abstractions.HardwareAbstractions
{
    public interface IHardwareListener
    {
        event Action<byte[]>    OnDataReceived;
    }
}
