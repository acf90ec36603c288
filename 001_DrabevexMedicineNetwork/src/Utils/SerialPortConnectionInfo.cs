/*
 * Holds the port name, baud rate and read and write timeouts that SerialPortDataAdapter uses to
 * build each port it opens; the values are fixed once constructed.
 */
using Drabevex.Medicine.Network.Abstractions;

namespace Drabevex.Medicine.Network.Utils
{
    public class SerialPortConnectionInfo : ConnectionInfo
    {
        private const int DefaultReadTimeout  = 100;
        private const int DefaultWriteTimeout = 100;

        public readonly string Name;
        public readonly int    BaudRate;
        public readonly int    ReadTimeout;
        public readonly int    WriteTimeout;
        
        /// <summary>
        /// Both timeouts default to 100, in the milliseconds that SerialPort takes for ReadTimeout
        /// and WriteTimeout.
        /// </summary>
        public SerialPortConnectionInfo(string name, int baudRate)
         : this(name, baudRate, DefaultReadTimeout, DefaultWriteTimeout) {}
        
        public SerialPortConnectionInfo(string name, int baudRate, int readTimeout, int writeTimeout)
        {
            Name         = name;
            BaudRate     = baudRate;
            ReadTimeout  = readTimeout;
            WriteTimeout = writeTimeout;
        }
    }
}
