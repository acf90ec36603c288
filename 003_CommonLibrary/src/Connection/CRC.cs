using System.Collections.Generic;

namespace CommonLibrary.Connection
{
    /// <summary>
    /// CRC-8 with polynomial 0x07 and initial value 0 over message[0..n-1].
    /// </summary>
    public class CRC8
    {
        public byte Calculate(IList<byte> message, byte n)
        {
            return CRC31.Compute(message, 0, n, 0x07);
        }
    }

    /// <summary>
    /// CRC-8 with polynomial 0x31 and initial value 0 over message[start..n-1].
    /// </summary>
    public static class CRC31
    {
        public static byte Calculate(IList<byte> message, byte n, byte start)
        {
            return Compute(message, start, n, 0x31);
        }

        internal static byte Compute(IList<byte> message, int start, int end, byte polynomial)
        {
            byte crc = 0;
            for (int i = start; i < end; i++)
            {
                crc ^= message[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x80) != 0 ? (byte)((crc << 1) ^ polynomial) : (byte)(crc << 1);
                }
            }
            return crc;
        }
    }
}
