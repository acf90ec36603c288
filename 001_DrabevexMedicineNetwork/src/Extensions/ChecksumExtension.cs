using System.Linq;

namespace Drabevex.Medicine.Network.Extensions
{
    /// <summary>
    /// CRC-8 of the device frames: polynomial 0x31, initial value 0xFF, no final XOR, so a frame
    /// followed by its checksum gives 0.
    /// </summary>
    public static class ChecksumExtension
    {
        public static readonly byte[] Table = Enumerable.Range(0, 256).Select(i =>
        {
            var crc = (byte)i;
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 0x80) != 0 ? (byte)((crc << 1) ^ 0x31) : (byte)(crc << 1);
            }
            return crc;
        }).ToArray();

        public static byte ComputeChecksum(this byte[] bytes)
        {
            return bytes.Aggregate(byte.MaxValue, (current, b) => Table[current ^ b]);
        }
    }
}
