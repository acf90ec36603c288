/*
 * Checks whether a serial port can be opened or a TCP host accepts a connection, answering with a
 * bool instead of throwing. The TCP check relies on the Connect extension below, which waits at
 * most a given timeout for an asynchronous connect and closes the socket when that fails.
 */
using System;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;

namespace Drabevex.Medicine.Network.Helpers
{
    public static class NetworkHelper
    {
        public static bool IsSerialPortEnable(string name, int baudRate)
        {
            var port = new SerialPort(name)
            {
                PortName     = name,
                BaudRate     = baudRate,
                Parity       = Parity.None,
                DataBits     = 8,
                DtrEnable    = false,
                RtsEnable    = false,
                ReadBufferSize  = 4096,
                WriteBufferSize = 4096,
                StopBits     = StopBits.One,
                ReadTimeout  = 1000
            };
            try
            {
                port.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs after either return, so a port opened by a successful check is released
                // again at once.
                port.Close();
            }
        }

        public static bool IsTcpHostEnable(string host, int port)
        {
            // Only IPv4 address literals pass; a host name such as "localhost" fails TryParse and
            // returns false.
            if (!IPAddress.TryParse(host, out var address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                return false;
            }

            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            if (!socket.Connect(new IPEndPoint(address, port), TimeSpan.FromMilliseconds(500)))
            {
                return false;
            }

            socket.Close();
            return true;
        }
        
        public static bool Connect(this Socket socket, EndPoint endpoint, TimeSpan timeout)
        {
            var result = socket.BeginConnect(endpoint, null, null);

            // The wait can also end because an attempt failed, so Connected is checked before
            // EndConnect; after 500 ms with no answer, false is returned.
            if (result.AsyncWaitHandle.WaitOne(timeout, true) && socket.Connected)
            {
                socket.EndConnect(result);
                return true;
            }

            socket.Close();
            return false;
        }
    }
}
