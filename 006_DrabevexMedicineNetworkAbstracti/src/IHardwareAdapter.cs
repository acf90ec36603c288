/*
 * Combines the byte listener and sender with a hardware type, connection state reporting, and
 * calls to reconnect, disconnect or swap connection settings.
 */
using System;
using Drabevex.Medicine.Network.Abstractions.HardwareAbstractions;

namespace Drabevex.Medicine.Network.Abstractions
{
    public interface IHardwareAdapter : IHardwareListener, IHardwareSender
    {
        EHardwareAdapterType HardwareType { get; }
        event Action OnConnectionStateChanged;
        EConnectionState ConnectionState { get; }
        void Reconnect();
        void Disconnect();
        void ChangeConnectionInfo(ConnectionInfo connectionInfo);
    }

    public enum EHardwareAdapterType
    {
        SerialPort,
        Tcp,
        /// <summary>
        /// Lan shares Tcp's underlying value, so the two compare equal.
        /// </summary>
        Lan = Tcp,
    }
}
