/*
 * Byte-array network endpoint: sends bytes, raises an event on receipt.
 */
using System;

namespace CommonLibrary.Connection
{

    public interface INetworkNode : IDisposable
    {
        event Action<byte[]> OnReceived;

        bool CanListen { get; }

        bool Send(byte[] bytes);
    }
}
