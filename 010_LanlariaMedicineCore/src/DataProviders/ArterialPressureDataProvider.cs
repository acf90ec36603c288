/*
 * Forwards every byte array the hardware adapter reports to PressureRecived subscribers unchanged,
 * and sends commands to the same adapter. Each command is a four-byte payload that Send frames
 * with a leading 0xFF and a trailing checksum. The constructor subscribes to the adapter, so
 * received data flows as soon as the provider is built.
 */
using System;
using System.Collections.Generic;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Domain.ArterialPressure;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Extensions;

namespace Lanlaria.Medicine.Core.DataProviders
{
    public class ArterialPressureDataProvider : IArterialPressureDataProvider
    {
        private readonly IHardwareAdapter hardwareSender;

        public event Action<byte[]> PressureRecived;

        public ArterialPressureDataProvider(IHardwareAdapter hardwareSender)
        {
            this.hardwareSender = hardwareSender;
            // Nothing in this class removes the handler, so the adapter keeps a reference to the
            // provider for as long as the adapter lives.
            this.hardwareSender.OnDataReceived += HardwareSenderOnRecieved;
        }


        private void HardwareSenderOnRecieved(byte[] bytes)
        {
                PressureRecived?.Invoke(bytes);
        }

        public void StartPulsometry(Pulsometry pulsometry)
        {
            // Payload order is diastolic, systolic, pulse, then a zero byte.
            Send(new[] { pulsometry.Diastolic, pulsometry.Systolic, pulsometry.Pulse, (byte)0x00 });
        }

        public void StartPalpation(Pulsometry pulsometry)
        {
            Send(new[] { (byte)0x00, (byte)0x00, (byte)0x00, pulsometry.Pulse });
        }

        public void StopArterialPressure()
        {
            Send(new byte[] { 0x32, 0x00, 0x01, 0x00 });
        }

        /// <summary>
        /// The checksum covers the 0xFF header together with the payload, so a four-byte command
        /// becomes a six-byte frame.
        /// </summary>
        private void Send(IEnumerable<byte> command)
        {
            var commands = new List<byte> { 0xFF };
            commands.AddRange(command);
            commands.Add(commands.ToArray().ComputeChecksum());
            hardwareSender.Send(commands.ToArray());
        }

    }
}
