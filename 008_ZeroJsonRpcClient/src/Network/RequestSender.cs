using System;
using System.Text;
using NetMQ;
using NetMQ.Sockets;

namespace ZeroJsonRpcClient.Network
{
    public class RequestSender : IRequestSender
    {
        private readonly NetMQSocket subSocket;

        public RequestSender(NetMQSocket socket)
        {
            subSocket = socket;
            // A call that timed out leaves its reply unread: the next request may still be sent,
            // and a reply that does not match the last request is dropped.
            subSocket.Options.Relaxed = true;
            subSocket.Options.Correlate = true;
        }

        public string Send(string jsonRpc, int timeout = 5)
        {
            var message = new NetMQMessage(4);
            message.AppendEmptyFrame();
            message.Append(jsonRpc, Encoding.Unicode);
            subSocket.TrySendMultipartMessage(TimeSpan.FromSeconds(timeout), message);

            NetMQMessage result = null;
            var gotIt = subSocket.TryReceiveMultipartMessage(TimeSpan.FromSeconds(timeout), ref result, 4);
            if (!gotIt)
            {
                return String.Empty;
            }

            return result.Last.ConvertToString(Encoding.Unicode);
        }

        public void Dispose()
        {
            subSocket.Close();
            subSocket.Dispose();
        }
    }
}
