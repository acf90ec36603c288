/*
 * Checks the two checksum helpers. ComputeChecksum over a frame with its own checksum appended
 * gives zero, while a one-bit change gives a nonzero result. BytesConverter compares the byte at
 * index n with the CRC computed over the bytes before it.
 */
using CommonLibrary.Connection;
using Drabevex.Medicine.Network.Extensions;
using Xunit;

namespace RobotPatient.Tests
{
    public class ChecksumTests
    {
        [Fact]
        public void FrameFollowedByItsChecksumGivesZero()
        {
            var frame = new byte[] { 0xB1, 0x05, 0x10, 0x00 };
            var checksum = frame.ComputeChecksum();
            Assert.Equal(0, new byte[] { 0xB1, 0x05, 0x10, 0x00, checksum }.ComputeChecksum());
            Assert.NotEqual(0, new byte[] { 0xB1, 0x05, 0x11, 0x00, checksum }.ComputeChecksum());
        }

        [Fact]
        public void BytesConverterChecksTheCrcAtIndexN()
        {
            var message = new byte[] { 0x12, 0x34, 0x56, 0x00 };
            message[3] = new CRC8().Calculate(message, 3);
            Assert.True(BytesConverter.CheckCrc8(message, 3));
            // Flipping one bit of the stored CRC byte must make the check fail.
            message[3] ^= 1;
            Assert.False(BytesConverter.CheckCrc8(message, 3));

            message[3] = CRC31.Calculate(message, 3, 1);
            Assert.True(BytesConverter.CheckCrc31(message, 3, 1));
            message[0] ^= 0xFF;
            // The test expects byte 0 not to affect CRC31 with these arguments, while a change to
            // byte 1 does.
            Assert.True(BytesConverter.CheckCrc31(message, 3, 1));
            message[1] ^= 0xFF;
            Assert.False(BytesConverter.CheckCrc31(message, 3, 1));
        }
    }
}
