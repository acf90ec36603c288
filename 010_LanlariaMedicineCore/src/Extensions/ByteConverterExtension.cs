/*
 * Byte-level helpers. One decodes a three-byte signed value into a long. The other computes an
 * 8-bit checksum driven by a lookup table taken from the network library's checksum extension.
 */
using System.Linq;

namespace Lanlaria.Medicine.Core.Extensions
{
    public static class ByteConverterExtension
    {
        /// <summary>
        /// Reads the bytes little-endian as sign and magnitude: the top bit of the third byte is
        /// the sign and the other 23 bits are the value. {0x01, 0x00, 0x80} gives -1 and {0x01,
        /// 0x00, 0x00} gives 1. The array needs at least three bytes; any further bytes are
        /// ignored.
        /// </summary>
        public static long Calculate3ByteToLong(this byte[] bytes)
        {
            var byte1 = bytes[0];
            var byte2 = bytes[1];
            var byte3 = bytes[2];

            long value = 0;
            if ((sbyte)byte3 < 0)
            {
                int temp;
                byte3 -= 128;
                temp = byte3;
                value |= (0x00FF0000) & (temp << 16);
                temp = byte2;
                value |= (0x0000FF00) & (temp << 8);
                temp = byte1;
                value |= (0x000000FF) & (temp);

                value *= -1;
            }
            else
            {
                int temp;
                temp = byte3;
                value |= (0x00FF0000) & (temp << 16);
                temp = byte2;
                value |= (0x0000FF00) & (temp << 8);
                temp = byte1;
                value |= (0x000000FF) & (temp);
            }

            return value;
        }

        private static readonly byte[] Table = Drabevex.Medicine.Network.Extensions.ChecksumExtension.Table;

        /// <summary>
        /// Starts at 0xFF and replaces the running value with Table[running XOR byte] for each byte
        /// in turn. Null or empty input returns 0xFF unchanged.
        /// </summary>
        public static byte ComputeChecksum8(this byte[] bytes)
        {
            var checksum = byte.MaxValue;

            if (bytes == null || bytes.Length == 0)
            {
                return checksum;
            }

            return bytes.Aggregate(checksum, (current, b) => Table[current ^ b]);
        }
    }
}
