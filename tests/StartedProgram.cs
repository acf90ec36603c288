using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Drabevex.Medicine.Network.Extensions;
using Lanlaria.Medicine.Core;
using Lanlaria.Medicine.Core.Configuration;
using Ninject;
using RobotPatient.Start;
using Xunit;

namespace RobotPatient.Tests
{
    /// <summary>
    /// The program's start (step 1) in a temporary working directory whose settings point the
    /// mannequin and the arm device at peers of this test on 127.0.0.1.
    /// </summary>
    public sealed class StartedProgram : TemporaryWorkingDirectory
    {
        public IKernel Kernel { get; }
        public Device Mannequin { get; }
        public Device Arm { get; }
        public int DefibrillatorPort { get; } = NetworkTests.FreePort();

        /// <summary>
        /// The services' loops hold pool threads for good; earlier starts in this process must not
        /// leave the next one waiting for threads.
        /// </summary>
        static StartedProgram()
        {
            ThreadPool.SetMinThreads(200, 200);
        }

        public StartedProgram()
        {
            var mannequin = new TcpListener(IPAddress.Loopback, NetworkTests.FreePort());
            var arm = new TcpListener(IPAddress.Loopback, NetworkTests.FreePort());
            mannequin.Start();
            arm.Start();
            var configuration = CoreConfiguration.Default;
            configuration.DummyIp = configuration.ArterialPressureIp = "127.0.0.1";
            configuration.DummyPort = ((IPEndPoint)mannequin.LocalEndpoint).Port;
            configuration.ArterialPressurePort = ((IPEndPoint)arm.LocalEndpoint).Port;
            CprModuleConfiguration.GetInstance().Network.Port2 = DefibrillatorPort;

            Kernel = LanlariaStart.Start();
            Mannequin = new Device(mannequin);
            Arm = new Device(arm);
        }

        public T Get<T>() => Kernel.Get<T>();

        public override void Dispose()
        {
            LanlariaStart.Stop(Kernel);
            Mannequin.Dispose();
            Arm.Dispose();
            base.Dispose();
        }
    }

    /// <summary>
    /// A device's end of a TCP link: it keeps what the program sends and sends frames to it.
    /// </summary>
    public sealed class Device : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<byte> received = new List<byte>();
        public Socket Socket { get; }

        public Device(TcpListener listener)
        {
            this.listener = listener;
            Socket = listener.AcceptSocket();
            new Thread(() =>
            {
                var buffer = new byte[1024];
                try
                {
                    int count;
                    while ((count = Socket.Receive(buffer)) > 0)
                        lock (received)
                            received.AddRange(buffer.Take(count));
                }
                catch (Exception)
                {
                    // the link was closed
                }
            }) { IsBackground = true }.Start();
        }

        public byte[] Received
        {
            get
            {
                lock (received)
                    return received.ToArray();
            }
        }

        /// <summary>
        /// The 0xB1 frames received so far whose checksum is right.
        /// </summary>
        public List<byte[]> Frames()
        {
            var frames = new List<byte[]>();
            var bytes = Received;
            for (var i = 0; i + 2 < bytes.Length && bytes[i] == 0xB1 && i + bytes[i + 1] + 3 <= bytes.Length; i += bytes[i + 1] + 3)
            {
                var frame = bytes.Skip(i).Take(bytes[i + 1] + 3).ToArray();
                Assert.Equal(0, frame.ComputeChecksum());
                frames.Add(frame);
            }
            return frames;
        }

        /// <summary>
        /// Waits until a frame from the mannequin holds the command.
        /// </summary>
        public bool Got(OutgoingHardwareCommand command, int milliseconds = 30000)
        {
            var expected = new[] { command.Id }.Concat(command.Data).ToArray();
            return Wait.Until(() => Frames().Any(frame => Contains(frame.Skip(2).Take(frame.Length - 3).ToArray(), expected)), milliseconds);
        }

        private static bool Contains(byte[] body, byte[] part)
        {
            return body.Length >= part.Length && Enumerable.Range(0, body.Length - part.Length + 1).Any(i => body.Skip(i).Take(part.Length).SequenceEqual(part));
        }

        /// <summary>
        /// Sends commands in a checksummed 0xA1 frame, as the mannequin board does, one frame at a
        /// time: the program reads each chunk as one frame.
        /// </summary>
        public void Send(params byte[] commands)
        {
            var frame = new byte[] { 0xA1, (byte)commands.Length }.Concat(commands).ToArray();
            Socket.Send(frame.Concat(new[] { frame.ComputeChecksum() }).ToArray());
            Thread.Sleep(100);
        }

        /// <summary>
        /// The listener stops first, so that the program cannot connect again in between.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
            Socket.Close();
        }
    }
}
