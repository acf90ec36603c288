using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Drabevex.Medicine.Network.Abstractions;

namespace Drabevex.Medicine.Network.Adapters
{
    /// <summary>
    /// Accepts any number of TCP clients on every interface and broadcasts sent data to all of
    /// them.
    /// </summary>
    public class TcpListenerDataAdapter : ITcpDataListener
    {
        private Action<byte[]>                                           dataRecievedAction;
        private readonly TcpListener                                     tcpListener;
        private          CancellationTokenSource                         tokenSource;
        /// <summary>
        /// Each accepted socket owns its own token, which stops that socket's receive loop.
        /// </summary>
        private readonly ConcurrentDictionary<Socket, CancellationTokenSource> clients = new ConcurrentDictionary<Socket, CancellationTokenSource>();

        public TcpListenerDataAdapter(int port)
        {
            tcpListener = new TcpListener(IPAddress.Any, port);
        }

        public void DataReceived(Action<byte[]> action)
        {
            dataRecievedAction = action;
        }

        public void Start()
        {
            tokenSource = new CancellationTokenSource();
            tcpListener.Start();
            
            Task.Run(() =>
            {
                while (!tokenSource.IsCancellationRequested)
                {
                    // Blocks until a client connects, so the cancellation check runs only after
                    // each accept; Dispose stops the listener, which ends the wait with an exception.
                    var newSocket = tcpListener.AcceptSocket();
                    var token = new CancellationTokenSource();
                    // Written on the accept thread while Send reads and removes entries.
                    clients.TryAdd(newSocket, token);
                    Task.Run(() => {Receive(newSocket, token);}, token.Token);
                }
            });
        }

        public void Send(byte[] bytes)
        {
            // Iterates over a copy so entries can be removed during the loop.
            foreach (var socket in new List<Socket>(clients.Keys))
            {
                try
                {
                    socket?.Send(bytes);
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    Console.Error.WriteLine($"Unable to send data to {socket}\n{ex.Message}");
                    // Drops a client only when the send failed and the socket reports it is
                    // disconnected, unless its receive loop has dropped it already.
                    if (socket != null && !socket.Connected && clients.TryRemove(socket, out var token))
                    {
                        token.Cancel();
                        socket.Close();
                    }
                }
            }
        }

        private void Receive(Socket socket, CancellationTokenSource token)
        {
            while (!token.IsCancellationRequested)
            {
                if (socket == null)
                {
                    return;
                }
                if (socket.Available > 0)
                {
                    var buffer = new byte[socket.Available];
                    socket.Receive(buffer);
                    dataRecievedAction?.Invoke(buffer);
                }
                // Readable with nothing to read: the client closed the link, so its socket goes.
                else if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
                {
                    clients.TryRemove(socket, out _);
                    socket.Close();
                    return;
                }
                // Polls every 100 ms and hands each batch of available bytes to the callback as it
                // arrives.
                Task.Delay(100).Wait();
            }
        }
        
        public void Dispose()
        {
            tokenSource.Cancel();
            tcpListener.Stop();
            foreach (var pair in clients)
            {
                pair.Value.Cancel();
                pair.Key.Close();
            }
        }
    }
}
