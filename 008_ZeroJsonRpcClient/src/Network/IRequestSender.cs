/*
 * Sends request text and returns the reply text, or waits up to timeout seconds.
 */
using System;

namespace ZeroJsonRpcClient.Network
{
    public interface IRequestSender : IDisposable
    {
        string Send(string jsonRpc, int timeout);
    }
}
