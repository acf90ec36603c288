using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NetMQ;
using NetMQ.Sockets;

namespace CommonLibrary.Connection
{
    /// <summary>
    /// Endpoint over a NetMQ stream socket. It starts listening as soon as it is constructed.
    /// </summary>
    public class NetworkNode : INetworkNode, IDisposable
    {
        private readonly StreamSocket socket;
        private readonly CancellationTokenSource source;
        private Task listening;
        /// <summary>
        /// Identity of the peer that sent the last message; replies are routed to it.
        /// </summary>
        private byte[] peer;
        public bool CanListen { get; private set; }


        public NetworkNode(string channel)
        {
            socket = new StreamSocket(channel);
            source = new CancellationTokenSource();
            CanListen = true;
            ListenAsync(source.Token);
        }

        public event Action<byte[]> OnReceived;

        public bool Send(byte[] bytes)
        {
            var msg = new NetMQMessage(4);
            // A stream socket routes by the first frame, the identity of the peer to send to.
            msg.Append(peer);
            msg.Append(bytes);

            // Waits up to 20 seconds and returns false on timeout instead of throwing.
            return socket.TrySendMultipartMessage(TimeSpan.FromSeconds(20), msg);
        }

        public void Dispose()
        {
            source.Cancel();
            // The socket is not thread-safe, so it is closed once the listening loop has ended.
            Task.WaitAny(listening);
            socket.Close();
            socket.Dispose();
        }

        private void ListenAsync(CancellationToken token)
        {
            listening = Task.Factory.StartNew(() =>
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        byte[] id;
                        // The first frame is the peer identity, kept for Send; the data follows in
                        // a second frame.
                        if (socket.TryReceiveFrameBytes(out id))
                        {
                            byte[] msg = socket.ReceiveFrameBytes();
                            peer = id;
                            OnReceived?.Invoke(msg);
                        }
                    }
                    catch (Exception)
                    {
                        // Only marks the failure; the loop keeps running until the token is
                        // cancelled.
                        CanListen = false;
                    }
                }
            }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
    }
}
