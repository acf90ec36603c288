using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Abstractions.HardwareAbstractions;
using Drabevex.Medicine.Network.Utils;

namespace Drabevex.Medicine.Network.Adapters
{
    /// <summary>
    /// Serial link that polls for incoming bytes and reopens the port whenever its state becomes
    /// Closed.
    /// </summary>
    public class SerialPortDataAdapter : IHardwareAdapter, IHardwareListener, IHardwareSender
    {
        private SerialPortConnectionInfo   connectionInfo;
        private CancellationTokenSource    source;
        private SerialPort                 serialPort;
        private Task                       listenTask;
        private bool                       disposed;
        
        private EConnectionState connectionState;

        public EHardwareAdapterType HardwareType { get; }

        public event Action<byte[]> OnDataReceived;
        public event Action OnConnectionStateChanged;
        
        public EConnectionState ConnectionState
        {
            get => connectionState;
            // Setting Closed starts Reconnect, so a port that closes is opened again; Disconnect
            // sets the field first, so a port closed on purpose stays closed.
            protected set
            {
                if (connectionState == value)
                {
                    return;
                }

                connectionState = value;
                OnConnectionStateChanged?.Invoke();
                
                if (connectionState == EConnectionState.Closed)
                {
                    Reconnect();
                }
            }
        }

        public SerialPortDataAdapter(SerialPortConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
            // Set without the setter, so only a failed first Connect starts the reconnect loop: a
            // loop running beside Connect would open a second port in its place.
            connectionState     = EConnectionState.Closed;

            Connect();
            if (ConnectionState != EConnectionState.Opened)
            {
                Reconnect();
            }
        }

        public void Send(byte[] message)
        {
            // Throws NullReferenceException if no port object has been created yet.
            if (!serialPort.IsOpen)
            {
                ConnectionState = EConnectionState.Closed;
                return;
            }
            serialPort.Write(message, 0, message.Length);
        }
        
        /// <summary>
        /// Polls every 10 ms and delivers whatever bytes are buffered as one array, so a message
        /// can arrive split across several callbacks.
        /// </summary>
        private async Task Listen(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                int bytesCount;
                try
                {
                    // An exception here is taken to mean the port is gone; closing it moves the
                    // state to Closed, which schedules a reconnect.
                    bytesCount = serialPort.BytesToRead;
                }
                catch (Exception)
                {
                    CloseSerialPort();
                    break;
                }

                if (bytesCount > 0)
                {
                    byte[] buffer = new byte[bytesCount];
                    try
                    {
                        serialPort.Read(buffer, 0, bytesCount);
                    }
                    catch (Exception)
                    {
                        CloseSerialPort();
                        break;
                    }
                    OnDataReceived?.Invoke(buffer);
                }

                // Cancelling the token makes this delay throw, which ends the task as cancelled.
                await Task.Delay(10, token);
            }
        }

        private void Connect()
        {
            try
            {
                OpenSerialPort();
                ConnectionState = EConnectionState.Opened;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{nameof(SerialPortDataAdapter)}.Connect(): " + ex.Message);
                // serialPort is null here if the constructor threw, and that
                // NullReferenceException is not caught.
                serialPort.Close();
                ConnectionState = EConnectionState.Closed;
            }
        }

        public void Reconnect()
        {
            try
            {
                Disconnect();
                
                // Retries every 10 ms in the background until Connect reaches Opened or the adapter
                // is disposed, with no limit on the number of attempts.
                Task.Run(() =>
                {
                    while (!disposed && ConnectionState != EConnectionState.Opened)
                    {
                        Connect();
                        Task.Delay(10).Wait();
                    }
                });
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{nameof(SerialPortDataAdapter)}.Reconnect(): " + ex.Message);
            }
        }

        public void Disconnect()
        {
            try
            {
                connectionState = EConnectionState.Closed;
                CloseSerialPort();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{nameof(SerialPortDataAdapter)}.Disconnect(): " + ex.Message);
            }
        }

        public void ChangeConnectionInfo(ConnectionInfo newConnectionInfo)
        {
            if (!(newConnectionInfo is SerialPortConnectionInfo info))
            {
                return;
            }

            // Takes effect on the next open; Reconnect closes the current port first.
            connectionInfo = info;
            Reconnect();
        }

        private void OpenSerialPort()
        {
            serialPort = new SerialPort(connectionInfo.Name, connectionInfo.BaudRate)
            {
                Parity          = Parity.None,
                DataBits        = 8,
                DtrEnable       = false,
                RtsEnable       = false,
                ReadBufferSize  = 4096,
                WriteBufferSize = 4096,
                StopBits        = StopBits.One,
                WriteTimeout    = connectionInfo.WriteTimeout,
                ReadTimeout     = connectionInfo.ReadTimeout
            };
         
            serialPort.Open();
            
            // Stops any previous listen loop before the new one starts reading the new port.
            source?.Cancel();
            source = new CancellationTokenSource();
            listenTask = Listen(source.Token);
        }

        public void CloseSerialPort()
        {
            // Setting the state sets off Reconnect, which may open a new port at once; the port
            // and source are taken first, so only the old ones are closed here.
            var oldSource = source;
            var oldPort   = serialPort;
            ConnectionState = EConnectionState.Closed;
            oldSource.Cancel();
            oldPort.Close();
        }
        
        public void Dispose()
        {
            // Stops the reconnect loop, then closes the port and ends the listen loop; a task
            // still running cannot be disposed.
            disposed = true;
            Disconnect();
            source?.Dispose();
            serialPort?.Dispose();
            if (listenTask?.IsCompleted == true)
            {
                listenTask.Dispose();
            }
        }
    }
}
