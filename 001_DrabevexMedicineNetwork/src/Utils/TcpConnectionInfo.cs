/*
 * Holds the address and port that TcpClientDataAdapter turns into the endpoint it connects to;
 * both are fixed once set.
 */
using System.Net;
using Drabevex.Medicine.Network.Abstractions;

namespace Drabevex.Medicine.Network.Utils
{
    public class TcpConnectionInfo : ConnectionInfo
    {
        public readonly IPAddress Ip;
        public readonly int       Port;

        public TcpConnectionInfo(IPAddress ip, int port)
        {
            Ip   = ip;
            Port = port;
        }
    }
}
