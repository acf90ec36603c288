/*
 * Raises the error used when no reply is received in time.
 */
using System;





namespace ZeroJsonRpcClient
{
    internal static class Errors
    {
        internal static void ReceivedTimeOut()
        {
            throw new InvalidOperationException("Receive Timeout");
        }
    }
}
