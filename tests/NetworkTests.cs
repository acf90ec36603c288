/*
 * Tests of the network adapters and helpers, run against real loopback sockets and a socat
 * pseudo-terminal. In each TCP client test the test's listener plays the device; in the listener
 * tests a test socket plays the client; the serial tests talk to a SerialPair. Each TCP test
 * except the reachability one takes its ports from FreePort, which hands a port out at most once
 * in a run, so adapters from earlier tests that keep retrying reach no later listener. Receipt is
 * checked by waiting with Wait.Until on queues filled by the adapters' callbacks. What the
 * adapters send is collected with ReadAtLeast or SerialPair.Read.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Adapters;
using Drabevex.Medicine.Network.Helpers;
using Drabevex.Medicine.Network.Utils;
using Xunit;

namespace RobotPatient.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Ports handed out so far in this run, shared by every caller of FreePort; it is locked
        /// because tests can run on several threads.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<int> Given = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// A port that no earlier test of this run was given: the links of earlier tests keep
        /// trying to connect to theirs.
        /// </summary>
        internal static int FreePort()
        {
            while (true)
            {
                // Binding to port 0 lets the system pick a free port. Stopping the listener frees
                // it again, so the caller gets a port that is likely free, not one held for it.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // A port given before is skipped and the loop asks again. If the system offers the
                // same port twice, the second pass goes round once more.
                lock (Given)
                    if (Given.Add(port))
                        return port;
            }
        }

        /// <summary>
        /// Gathers bytes until at least count have arrived. It may return more, since TCP can split
        /// or join what the peer sent.
        /// </summary>
        internal static byte[] ReadAtLeast(Socket socket, int count)
        {
            var received = new byte[0];
            var buffer = new byte[256];
            // Each Receive waits at most 5 s and then throws, so a missing send fails the test
            // rather than hanging it.
            socket.ReceiveTimeout = 5000;
            while (received.Length < count)
            {
                var n = socket.Receive(buffer);
                // Receive returns 0 once the peer has shut its side. Without this check the loop
                // would spin on empty reads.
                Assert.True(n > 0, "the peer closed the link");
                // Only the n bytes just read are appended; the rest of the buffer still holds
                // bytes from earlier reads.
                received = received.Concat(buffer.Take(n)).ToArray();
            }
            return received;
        }

        [Fact]
        public void TcpClientAdapterExchangesFramesAndReconnectsAfterTheDeviceRestarts()
        {
            var port = FreePort();
            var device = new TcpListener(IPAddress.Loopback, port);
            device.Start();
            var adapter = new TcpClientDataAdapter(new TcpConnectionInfo(IPAddress.Loopback, port));
            var received = new ConcurrentQueue<byte[]>();
            adapter.OnDataReceived += received.Enqueue;
            try
            {
                // The test never asks the adapter to connect; the accept returns once the
                // adapter's own connection attempt after construction arrives.
                var socket = device.AcceptSocket();
                Assert.True(Wait.Until(() => adapter.ConnectionState == EConnectionState.Connected));
                Assert.Equal(EHardwareAdapterType.Tcp, adapter.HardwareType);

                adapter.Send(new byte[] { 0xB1, 0x01, 0x02 });
                Assert.Equal(new byte[] { 0xB1, 0x01, 0x02 }, ReadAtLeast(socket, 3));
                socket.Send(new byte[] { 0xA1, 0x05 });
                // The two bytes may come in one callback or in several, so the count is taken over
                // all chunks.
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 2));
                Assert.Equal(new byte[] { 0xA1, 0x05 }, received.SelectMany(b => b));

                // Closing the socket and stopping the listener stands for a device restart. The
                // adapter must report Disconnected before a new listener on the same port accepts
                // its reconnect.
                socket.Close();
                device.Stop();
                Assert.True(Wait.Until(() => adapter.ConnectionState == EConnectionState.Disconnected));
                device = new TcpListener(IPAddress.Loopback, port);
                device.Start();
                socket = device.AcceptSocket();
                Assert.True(Wait.Until(() => adapter.ConnectionState == EConnectionState.Connected));
                adapter.Send(new byte[] { 0xB1, 0x03 });
                Assert.Equal(new byte[] { 0xB1, 0x03 }, ReadAtLeast(socket, 2));
            }
            finally
            {
                // Stops whichever listener is current at that point: the first one or its
                // replacement.
                device.Stop();
            }
        }

        [Fact]
        public void TcpListenerAdapterReceivesFromAClientAndSendsToIt()
        {
            var port = FreePort();
            var received = new ConcurrentQueue<byte[]>();
            using (var adapter = new TcpListenerDataAdapter(port))
            using (var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // The callback is set before Start, and the client connects only after Start has
                // bound the port.
                adapter.DataReceived(received.Enqueue);
                adapter.Start();
                client.Connect(IPAddress.Loopback, port);
                client.Send(new byte[] { 0xCC, 0x01 });
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 2));
                adapter.Send(new byte[] { 0xCC, 0x02 });
                Assert.Equal(new byte[] { 0xCC, 0x02 }, ReadAtLeast(client, 2));
            }
        }

        [Fact]
        public void ReachabilityTellsAReachablePeerFromAnUnreachableOne()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Assert.True(Wait.Until(() => NetworkHelper.IsTcpHostEnable("127.0.0.1", port)));
            listener.Stop();
            // Once the listener is stopped, the same port refuses connections, by number and by
            // name alike.
            Assert.False(NetworkHelper.IsTcpHostEnable("127.0.0.1", port));
            Assert.False(NetworkHelper.IsTcpHostEnable("localhost", port));

            using (var pair = new SerialPair())
            {
                // The socat link exists as soon as the pair is built, so the port can be opened at
                // 9600 baud.
                Assert.True(NetworkHelper.IsSerialPortEnable(pair.Program, 9600));
            }
            Assert.False(NetworkHelper.IsSerialPortEnable("/dev/ttyS_missing", 9600));
        }

        [Fact]
        public void SerialAdapterSendsAndReceivesOverAPseudoTerminal()
        {
            using (var pair = new SerialPair())
            {
                var adapter = new SerialPortDataAdapter(new SerialPortConnectionInfo(pair.Program, 9600));
                var received = new ConcurrentQueue<byte[]>();
                adapter.OnDataReceived += received.Enqueue;
                // The serial adapter opens the port by itself after construction; sending waits
                // for Connected.
                Assert.True(Wait.Until(() => adapter.ConnectionState == EConnectionState.Connected));

                adapter.Send(new byte[] { 0xB1, 0x02, 0x03 });
                // What the adapter writes comes out of socat's standard output.
                Assert.Equal(new byte[] { 0xB1, 0x02, 0x03 }, pair.Read(3));
                pair.Write(new byte[] { 0xA1, 0x07 });
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 2));
                Assert.Equal(new byte[] { 0xA1, 0x07 }, received.SelectMany(b => b));
                // Disconnecting before the pair's Dispose closes the port while socat still runs.
                adapter.Disconnect();
            }
        }

        [Fact]
        public void SerialAdapterDisposedWhileListeningStaysClosed()
        {
            using (var pair = new SerialPair())
            {
                var adapter = new SerialPortDataAdapter(new SerialPortConnectionInfo(pair.Program, 9600));
                Assert.True(Wait.Until(() => adapter.ConnectionState == EConnectionState.Connected));
                // The port is disposed while the adapter is connected and listening. Half a second
                // later the state must still be Disconnected, so nothing reopened it.
                adapter.Dispose();
                Thread.Sleep(500);
                Assert.Equal(EConnectionState.Disconnected, adapter.ConnectionState);
            }
        }

        [Fact]
        public void TcpClientAdapterDeliversFramesInOrderAfterReconnects()
        {
            var port = FreePort();
            var device = new TcpListener(IPAddress.Loopback, port);
            device.Start();
            var adapter = new TcpClientDataAdapter(new TcpConnectionInfo(IPAddress.Loopback, port));
            var received = new ConcurrentQueue<byte>();
            var handling = 0;
            var overlapped = false;
            // A subscriber that takes its time, as a data provider decoding a frame does.
            adapter.OnDataReceived += bytes =>
            {
                // The flag is set if a second call comes in while another is still in its 200 ms
                // sleep. The test needs calls handled one at a time, across reconnects too.
                overlapped |= Interlocked.Increment(ref handling) > 1;
                Thread.Sleep(200);
                foreach (var b in bytes) received.Enqueue(b);
                Interlocked.Decrement(ref handling);
            };
            try
            {
                var socket = device.AcceptSocket();
                // There are seven connections in turn. The wait for i bytes makes sure each link's
                // zero byte was handled before Reconnect, so the count reads 1 through 7.
                for (var i = 1; i <= 7; i++)
                {
                    // The link is up once a byte from the device has come through it.
                    socket.Send(new byte[] { 0 });
                    Assert.True(Wait.Until(() => received.Count == i));
                    if (i < 7)
                    {
                        // Reconnect is asked before the old socket is closed; the adapter's new
                        // attempt is the one the next AcceptSocket takes.
                        adapter.Reconnect();
                        socket.Close();
                        socket = device.AcceptSocket();
                    }
                }
                // Five bytes go out 50 ms apart, each well under the 200 ms handler time, so
                // handlers would overlap if they were called at once. That makes 7 + 5 = 12 bytes
                // in all.
                for (byte b = 1; b <= 5; b++)
                {
                    socket.Send(new[] { b });
                    Thread.Sleep(50);
                }
                Assert.True(Wait.Until(() => received.Count == 12));
                // Seven zeros, one per connection, then 1 to 5, in the order they were sent.
                Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 1, 2, 3, 4, 5 }, received);
                Assert.False(overlapped);
            }
            finally
            {
                adapter.Dispose();
                device.Stop();
            }
        }

        [Fact]
        public void TcpClientAdapterFollowsANewAddressAndStopsWhenDisposed()
        {
            var port = FreePort();
            var device = new TcpListener(IPAddress.Loopback, port);
            device.Start();
            // The first address is a port no one listens on. It comes from FreePort, so no later
            // test listens there either.
            var adapter = new TcpClientDataAdapter(new TcpConnectionInfo(IPAddress.Loopback, FreePort()));
            try
            {
                adapter.ChangeConnectionInfo(new TcpConnectionInfo(IPAddress.Loopback, port));
                // Pending turns true once the adapter, moved to the new address, has a connection
                // waiting.
                Assert.True(Wait.Until(device.Pending));
                device.AcceptSocket().Close();
                device.Stop();
                // Accepting, closing at once and stopping the listener must bring the adapter to
                // Disconnected.
                Assert.True(Wait.Until(() => adapter.ConnectionState == EConnectionState.Disconnected));

                adapter.Dispose();
                device = new TcpListener(IPAddress.Loopback, port);
                device.Start();
                // After Dispose, a listener on the same port gets no connection within 1.5 s, so
                // the adapter has stopped retrying.
                Thread.Sleep(1500);
                Assert.False(device.Pending());
            }
            finally
            {
                device.Stop();
            }
        }

        [Fact]
        public void TcpListenerAdapterLetsGoOfAClientThatLeftAndOfItsPortWhenDisposed()
        {
            var port = FreePort();
            var adapter = new TcpListenerDataAdapter(port);
            adapter.Start();
            using (var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                client.Connect(IPAddress.Loopback, port);
                // Shutting the send side tells the adapter the client has left. The Receive of 0
                // within 30 s shows the adapter closed its own end in turn.
                client.Shutdown(SocketShutdown.Send);
                client.ReceiveTimeout = 30000;
                Assert.Equal(0, client.Receive(new byte[1]));
            }
            adapter.Dispose();
            using (var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // After Dispose the port no longer accepts, so Connect throws.
                Assert.Throws<SocketException>(() => client.Connect(IPAddress.Loopback, port));
            }
        }
    }

    /// <summary>
    /// A pseudo-terminal from socat, named as Mono lists serial ports (/dev/ttyS*); what the program
    /// writes to it is read here, and what is written here reaches the program.
    /// </summary>
    internal sealed class SerialPair : IDisposable
    {
        private readonly Process socat;
        /// <summary>
        /// Eight hex characters from a new GUID give each pair its own link name.
        /// </summary>
        public readonly string Program = "/dev/ttyS" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public SerialPair()
        {
            // Raw mode with echo off passes bytes unchanged and sends nothing back. STDIO joins
            // the pty to this process's redirected input and output.
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Program} STDIO")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // socat makes the link after it starts, so the constructor waits until the link exists
            // before any test opens it.
            Assert.True(Wait.Until(() => File.Exists(Program)));
        }

        public byte[] Read(int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                // A stream read may return fewer bytes than asked, so the loop repeats until count
                // bytes have been filled.
                read += socat.StandardOutput.BaseStream.Read(buffer, read, count - read);
            }
            return buffer;
        }

        public void Write(byte[] bytes)
        {
            socat.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
            // Flushing hands the bytes to socat now rather than leaving them in the writer's
            // buffer.
            socat.StandardInput.BaseStream.Flush();
        }

        public void Dispose()
        {
            socat.Kill();
            // Waiting for exit makes sure socat is gone before its link is removed.
            socat.WaitForExit();
            // A killed socat leaves its link, which would lead a link still retrying to the next pair.
            File.Delete(Program);
        }
    }
}
