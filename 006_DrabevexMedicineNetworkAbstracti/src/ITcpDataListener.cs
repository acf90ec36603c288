/*
 * A disposable listener that registers a byte callback, is started explicitly, and sends bytes.
 */
using System;

namespace Drabevex.Medicine.Network.Abstractions
{
    public interface ITcpDataListener : IDisposable
    {
        void DataReceived(Action<byte[]> action);
        void Start();
        void Send(byte[] bytes);
    }
}
