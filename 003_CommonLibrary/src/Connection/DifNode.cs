/*
 * Listens on one TCP endpoint and serves one client at a time. The constructor binds and starts
 * listening at once. A long-running task accepts a client, polls it and hands each batch of queued
 * bytes to OnReceived, and Send writes to whichever client is current. Accepting a new client
 * closes the previous one, so replies go only to the latest connection. Dispose cancels the token
 * and stops the listener, which makes the blocked accept throw; the catch then clears CanListen
 * and the loop ends.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace CommonLibrary.Connection
{
    public class DifNode : INetworkNode, IDisposable
    {
        public bool CanListen { get; private set; }

        private CancellationTokenSource source;
        private TcpClient client;
        private readonly TcpListener listener;
        public event Action<byte[]> OnReceived;


        /// <summary>
        /// ip must be an address literal, or IPAddress.Parse throws.
        /// </summary>
        public DifNode(string ip, int port)
        {
            var ep = new IPEndPoint(IPAddress.Parse(ip), port);
            listener = new TcpListener(ep);
            CanListen = true;
            Start();
        }
        
        public void Start()
        {
           source = new CancellationTokenSource();
            listener.Start();

            Task.Factory.StartNew(this.Listen, source.Token, TaskCreationOptions.LongRunning,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Returns false before any client has connected, once the current one is disconnected, or
        /// when zero bytes are sent, as with an empty array.
        /// </summary>
        public bool Send(byte[] bytes)
        {
            if (client != null)
            {
                 if (client.Connected)
                 {
                     int count = client.Client.Send(bytes);
                     return  count != 0;
                 }
            }
            return false;

        }

        public void Dispose()
        {
            source.Cancel();
            listener.Stop();
            client?.Close();
        }

        private void Listen()
        {
            while (CanListen)
            {
                try
                {
                    // The client before is closed, so its peer sees the end and its socket is freed.
                    client?.Client?.Close();
                    client = listener.AcceptTcpClient();
                    client.Client.ReceiveBufferSize = 13;
                    while (client.Connected)
                    {
                        // A peer that closed reads as ready with nothing to read.
                        if (client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0)
                        {
                            break;
                        }

                        // The buffer is sized to the bytes queued at this moment. One read can
                        // therefore hold part of a sender's message or several of them joined.
                        byte[] buf = new byte[client.Available];
                        try
                        {
                            client.Client.Receive(buf);
                        }
                        catch (Exception)
                        {
                            // A failed read drops this client, and the outer loop goes back to
                            // accepting.
                            break;
                        }
                        OnReceived?.Invoke(buf);
                        // The pause keeps the polling loop from spinning while the client is idle.
                        Thread.Sleep(30);
                    }
                    
                }
                catch (Exception)
                {
                    // Only Dispose ends the listening; any other failure drops this client.
                    CanListen = !source.IsCancellationRequested;
                }
            }
        }
    }
}
