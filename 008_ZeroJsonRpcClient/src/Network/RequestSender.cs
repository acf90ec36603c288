/*
 * Sends JSON-RPC text over a NetMQ request socket and waits for the reply. Each send and each
 * receive is bounded by the timeout in seconds. When no reply comes within that time, the result
 * is an empty string rather than an exception.
 */
using System;
using System.Text;
using NetMQ;
using NetMQ.Sockets;

namespace ZeroJsonRpcClient.Network
{
    public class RequestSender : IRequestSender
    {
        private readonly NetMQSocket socket;

        public RequestSender(NetMQSocket socket)
        {
            this.socket = socket;
            // A call that timed out leaves its reply unread: the next request may still be sent,
            // and a reply that does not match the last request is dropped.
            socket.Options.Relaxed = true;
            socket.Options.Correlate = true;
        }

        public string Send(string jsonRpc, int timeout = 5)
        {
            var message = new NetMQMessage(4);
            // The empty frame comes before the payload to act as the envelope delimiter.
            message.AppendEmptyFrame();
            // The payload is encoded as UTF-16, and replies are decoded the same way.
            message.Append(jsonRpc, Encoding.Unicode);
            socket.TrySendMultipartMessage(TimeSpan.FromSeconds(timeout), message);

            NetMQMessage result = null;
            // Sending and receiving each get the full timeout, so with 5 seconds one call can take
            // up to about 10 seconds.
            var gotIt = socket.TryReceiveMultipartMessage(TimeSpan.FromSeconds(timeout), ref result, 4);
            if (!gotIt)
            {
                return String.Empty;
            }

            // The payload is the last frame, after any envelope frames.
            return result.Last.ConvertToString(Encoding.Unicode);
        }

        public void Dispose()
        {
            socket.Close();
            socket.Dispose();
        }
    }
}
