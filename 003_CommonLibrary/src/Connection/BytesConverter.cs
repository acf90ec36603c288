/*
 * Byte helpers for received frames. CheckCrc8 and CheckCrc31 compute a checksum over the message
 * and compare it with the byte stored at index n. The other methods read or set single bits and
 * nibbles of one byte.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace CommonLibrary.Connection
{
    public static class BytesConverter
    {
        /// <summary>
        /// The stored checksum is read from message[n], so n must be a valid index. A shorter
        /// message makes the indexer throw.
        /// </summary>
        public static bool CheckCrc8(IList<byte> message, byte n)
        {
            var crcService = new CRC8();
            byte checkSum = crcService.Calculate(message, n);
            byte currentCheckSum = message[n];
            return checkSum == currentCheckSum;
        }

        public static bool CheckCrc31(IList<byte> message, byte n, byte start)
        {
            byte checkSum = CRC31.Calculate(message, n, start);
            byte currentCheckSum = message[n];
            return checkSum == currentCheckSum;
        }

        /// <summary>
        /// Returns the low nibble, 0..15. Example: 0xA7 gives 0x07.
        /// </summary>
        public static byte GetLowNibble(byte value)
        {
            return (byte)(0x0F & value);
        }


        public static byte GetHighNibble(byte value)
        {
            // Example: 0xA7 is masked to 0xA0 and then shifted down to 0x0A.
            return (byte)((0xF0 & value) >> 4);
        }


        private static bool GetBitValue(byte value, int bitNumber)
        {
            return (((value >> bitNumber) & 1) == 1);
            
        }

        /// <summary>
        /// BitArray puts the least significant bit at index 0, so index 7 is the 0x80 bit. Example:
        /// 0x05 with value true gives 0x85.
        /// </summary>
        public static byte SetHighBit(byte b, bool value)
        {
            byte[] bytes = new byte[1];

            BitArray bits = new BitArray(new []{ b });
            bits.Set(7, value);
            bits.CopyTo(bytes, 0);
            return bytes[0];
        }

        public static bool GetBit(byte b, int index)
        {
            BitArray bits = new BitArray(new[] { b });
            return bits.Get(index);
        }


        /// <summary>
        /// Returns true if any of bits 0 to index-1 is set. A zero byte or an index of 0 gives
        /// false. With a non-zero byte, an index above 8 makes BitArray.Get throw. Example: 0x04
        /// with index 2 gives false, and with index 3 gives true.
        /// </summary>
        public static bool CheckBitsTo(byte b, int index)
        {
            BitArray bits = new BitArray(new[] { b });
            
            bool res = false;
            if (b > 0)
            {
                for (int idx = 0; idx < index; idx++)
                {
                    if (bits.Get(idx))
                        res = true;
                }
            }
            return res;
        }
    }
}
