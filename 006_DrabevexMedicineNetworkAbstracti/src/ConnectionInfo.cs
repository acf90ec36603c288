/*
 * Abstract base with a protected constructor, so only derived connection-settings types can be
 * created.
 */
namespace Drabevex.Medicine.Network.Abstractions
{
    public abstract class ConnectionInfo
    {
        protected ConnectionInfo()
        {

        }
    }
}
