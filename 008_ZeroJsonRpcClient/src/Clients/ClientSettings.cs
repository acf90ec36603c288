/*
 * Holds per-client options; RpcTimeout is in seconds and bounds both the send and the receive
 * wait.
 */
namespace ZeroJsonRpcClient.Clients
{
    public class ClientSettings
    {
        public int RpcTimeout { get; set; } = 5;
    }
}
