/*
 * Only two distinct states: Opened and Success alias Connected, and Closed aliases Disconnected.
 */
namespace Drabevex.Medicine.Network.Abstractions
{
    public enum EConnectionState
    {
        Connected,
        Disconnected,
        Opened = Connected,
        Success = Connected,
        Closed = Disconnected
    }
}
