// Stand-in for the devices (mannequin board, arm pressure device, Grisha manikin, defibrillator):
// it listens on, or connects to, a TCP port, prints each received chunk as hex and sends each hex
// line read from standard input.
//   mono DeviceStandIn.exe listen <port>
//   mono DeviceStandIn.exe connect <host> <port>
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIn
{
    public static class Program
    {
        private static Socket peer;

        public static int Main(string[] args)
        {
            if (args.Length < 2 || (args[0] != "listen" && args[0] != "connect") || (args[0] == "connect" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: DeviceStandIn listen <port> | connect <host> <port>");
                return 2;
            }

            new Thread(() => Run(args)) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var hex = new string(line.Where(Uri.IsHexDigit).ToArray());
                var bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                try
                {
                    peer?.Send(bytes);
                }
                catch (SocketException ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
            }
            return 0;
        }

        private static void Run(string[] args)
        {
            var listener = args[0] == "listen" ? new TcpListener(IPAddress.Loopback, int.Parse(args[1])) : null;
            listener?.Start();
            while (true)
            {
                try
                {
                    if (listener != null)
                    {
                        peer = listener.AcceptSocket();
                    }
                    else
                    {
                        peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        peer.Connect(args[1], int.Parse(args[2]));
                    }
                    Console.Error.WriteLine("connected " + peer.RemoteEndPoint);
                    var buffer = new byte[4096];
                    int count;
                    while ((count = peer.Receive(buffer)) > 0)
                    {
                        Console.WriteLine(BitConverter.ToString(buffer, 0, count).Replace("-", " "));
                    }
                    Console.Error.WriteLine("disconnected");
                }
                catch (SocketException ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
                peer?.Close();
                Thread.Sleep(500);
            }
        }
    }
}
