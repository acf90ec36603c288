/*
 * Bridges an auscultation hardware adapter in both directions. Incoming 7-byte frames tagged 0xA1
 * yield a point id, which is raised through DotChanged only when it differs from the previous one.
 * Outgoing sound numbers go out as 4-byte 0xB1 frames. Send reads the number from a field, so
 * SendAuscultationSound must store it first.
 */
using System;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Abstractions.HardwareAbstractions;
using Drabevex.Medicine.Network.Extensions;

namespace Lanlaria.Medicine.Core.DataProviders
{
    public class AuscultationDataProvider : IAuscultationDataProvider
    {
        public event Action<int> DotChanged;

        public AuscultationDataProvider(IHardwareAdapter hardwareAdapter)
        {
            this.hardwareAdapter = hardwareAdapter;
            this.hardwareAdapter.OnDataReceived += HardwareAdapterOnRecieved;
        }

        public void SendAuscultationSound(string number)
        {
            // The number is stored even while disconnected, but it is only sent when the adapter
            // reports Success.
            lastSoundNumber = number;

            if (hardwareAdapter.ConnectionState != EConnectionState.Success)
            {
                return;
            }
            Send();
        }

        private void HardwareAdapterOnRecieved(byte[] message)
        {
            if (message.Length != 7)
            {
                return;
            }

            if (message[0] != 0xA1)
            {
                return;
            }

            // A checksum result of zero is treated as a valid frame throughout this method.
            var checksum = message.ComputeChecksum();

            // A zero point id in a frame whose checksum holds resets the sound to "0".
            if (message[1] == 0 && checksum == 0)
            {
                SendAuscultationSound("0");
            }

            if (checksum != 0)
            {
                Console.WriteLine("Error in the checksum");
                return;
            }

            // ToInt32 reads four bytes from index 0, so the id comes from message[1] to message[4]
            // in the machine's byte order.
            var dotId = BitConverter.ToInt32(new[] { message[1], message[2], message[3], message[4], message[5] }, 0);

            // lastDotId starts at 0, so a first frame with id 0 raises nothing, and a repeated id
            // is dropped.
            if (lastDotId == dotId)
            {
                return;
            }

            lastDotId = dotId;

            DotChanged?.Invoke(dotId);
        }

        private void Send()
        {
            if (hardwareAdapter != null)
            {
                var command = new byte[4];
                command[0] = 0xB1;

                // For example, "300" gives 0x012C, so command[1] is 0x01 and command[2] is 0x2C;
                // text that is not a number from 0 to 65535 makes Convert throw.
                var soundNumber = Convert.ToUInt16(lastSoundNumber);
                command[1] = (byte)(soundNumber >> 8);
                command[2] = (byte)(soundNumber & 0xFF);
                command[3] = new[] { command[0], command[1], command[2] }.ComputeChecksum();

                hardwareAdapter.Send(command);
            }
        }

        private int lastDotId;
        private string lastSoundNumber;
        private readonly IHardwareAdapter hardwareAdapter;
    }
}
