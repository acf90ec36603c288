using Drabevex.Medicine.Network.Extensions;

namespace Lanlaria.Medicine.Core.Utils
{
    public static class ChecksumHelper
    {
        /// <summary>
        /// The table CRC-8 of the device frames: the checksum of all bytes before the last one.
        /// </summary>
        public static byte ComputeChecksumByTable(byte[] bytes)
        {
            return bytes.ComputeChecksum();
        }
    }
}
