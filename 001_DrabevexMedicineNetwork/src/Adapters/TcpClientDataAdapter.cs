using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Abstractions.HardwareAbstractions;
using Drabevex.Medicine.Network.Utils;

namespace Drabevex.Medicine.Network.Adapters
{
    /// <summary>
    /// TCP client that reconnects through BeginConnect callbacks and polls the socket for received
    /// data.
    /// </summary>
    public class TcpClientDataAdapter : IHardwareAdapter, IHardwareListener, IHardwareSender
    {
        public EHardwareAdapterType HardwareType { get; } = EHardwareAdapterType.Lan;

        private EConnectionState connectionState = EConnectionState.Closed;

        public EConnectionState ConnectionState
        {
            get => connectionState;

            private set
            {
                if (connectionState == value)
                {
                    return;
                }

                connectionState = value;
                OnConnectionStateChanged?.Invoke();
                Console.WriteLine(connectionState);
                
                // Every change to Closed through this setter starts a new BeginConnect; Disconnect
                // sets the field, so a link closed on purpose stays closed.
                if (connectionState == EConnectionState.Closed)
                {
                    Reconnect();
                }
            }
        }

        private TcpConnectionInfo  connectionInfo;
        private          IPEndPoint    endPoint;
        private          Socket        client;
        private          bool          disposed;
        
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Send skips a message that is byte-for-byte equal to the previous one, so it never sends
        /// the same payload twice in a row.
        /// </summary>
        private          byte[]         lastMessage = {byte.MinValue};

        public event Action<byte[]> OnDataReceived;
        public event Action OnConnectionStateChanged;

        public TcpClientDataAdapter(TcpConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
            
            endPoint = new IPEndPoint(connectionInfo.Ip, connectionInfo.Port);
            client   = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            Task.Run(Connect);
        }

        public void Send(byte[] message)
        {
            if (!client.Connected || ConnectionState == EConnectionState.Closed)
            {
                Console.Error.WriteLine($"{nameof(TcpConnectionInfo)}.Send(): Unable to send data. {connectionInfo.Ip}:{connectionInfo.Port} is closed or not available");
                ConnectionState = EConnectionState.Closed;
                return;
            }
            // A single zero byte matches the initial lastMessage and is therefore never sent as
            // the first message.
            if (message.SequenceEqual(lastMessage))
            {
                return;
            }

            // Stores the caller's array by reference, so later changes the caller makes to it
            // affect the next comparison.
            lastMessage = message;
            client.Send(lastMessage);
        }

        public void Reconnect()
        {
            if (client.Connected)
            {
                Disconnect();
            }
            Connect();
        }
        
        private void ConnectCallback(IAsyncResult asyncResult)
        {
            var socket = (Socket)asyncResult.AsyncState;
            try
            {
                socket.EndConnect(asyncResult);
                ConnectionState = EConnectionState.Opened;
                StartReceiving(socket);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{nameof(TcpClientDataAdapter)}.Connect(): " + ex.Message);
                // An attempt that a newer one replaced is dropped; the current one retries every
                // half second while the connection fails.
                if (socket == client)
                {
                    ConnectionState = EConnectionState.Closed;
                    Task.Delay(500).ContinueWith(task => Connect());
                }
            }
        }

        private void Connect()
        {
            try
            {
                if (disposed)
                {
                    return;
                }
                // Ends the receive loop of the connection being replaced.
                cancellationTokenSource?.Cancel();
                // A socket whose connection failed or ended does not connect again under Mono, so
                // every attempt takes a new one.
                client.Close();
                client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                client.BeginConnect(endPoint, ConnectCallback, client);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{nameof(TcpClientDataAdapter)}.Connect(): " + ex.Message);
            }
        }
        
        public void Disconnect()
        {
            try
            {
                connectionState = EConnectionState.Closed;
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource?.Cancel();
                }
                client.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{nameof(TcpClientDataAdapter)}.Disconnect(): " + ex.Message);
            }
        }

        public void ChangeConnectionInfo(ConnectionInfo newConnectionInfo)
        {  
            if (!(newConnectionInfo is TcpConnectionInfo info))
            {
                return;
            }

            // Takes effect on the next connect; Reconnect closes the current connection first.
            connectionInfo = info;
            endPoint       = new IPEndPoint(info.Ip, info.Port);
            Reconnect();
        }

        private void StartReceiving(Socket socket)
        {
            var source = cancellationTokenSource = new CancellationTokenSource();
            // The token only stops the task from starting; the loop reads its own socket and checks
            // its own source, which the next Connect or Disconnect cancels.
            Task.Factory.StartNew(() => ReceiveTask(socket, source), source.Token);
        }

        private void ReceiveTask(Socket socket, CancellationTokenSource source)
        {
            while (!source.IsCancellationRequested)
            {
                if (ConnectionState == EConnectionState.Opened && socket.Available > 0)
                {
                    try
                    {
                        byte[] buffer = new byte[socket.Available];
                        socket.Receive(buffer);
                        OnDataReceived?.Invoke(buffer);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        // The loop ends here, so a link not closed on purpose is closed and
                        // reconnected as on a drop.
                        if (!source.IsCancellationRequested)
                        {
                            ConnectionState = EConnectionState.Closed;
                        }
                        break;
                    }
                }
                Task.Delay(10).Wait();
                // Re-evaluated every 10 ms; a false result sets the state to Closed and
                // reconnects.
                ConnectionState = SocketConnected(socket) ? EConnectionState.Opened : EConnectionState.Closed;
            }
        }

        public void Dispose()
        {
            // No connect is tried after this; Disconnect also closes a socket that is not connected.
            disposed = true;
            Disconnect();
            client?.Dispose();
            cancellationTokenSource?.Dispose();
        }
        
        /// <summary>
        /// A socket that polls readable with 0 bytes available means the peer closed the
        /// connection; every other case counts as connected. The poll waits up to 1 ms.
        /// </summary>
        private bool SocketConnected(Socket socket)
        {
            bool isPolled = socket.Poll(1000, SelectMode.SelectRead);
            bool isEmpty = socket.Available == 0;
            return !isPolled || !isEmpty;
        }
    }
}
