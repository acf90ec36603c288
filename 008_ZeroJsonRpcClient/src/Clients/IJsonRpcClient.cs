/*
 * Contract for making JSON-RPC calls, untyped or with a result deserialized to TResult.
 */
using ZeroJsonRpcClient.Data;

namespace ZeroJsonRpcClient.Clients
{
    public interface IJsonRpcClient
    {
        ClientSettings Settings { get; }

        JsonRpcResponse Call(string method, params object[] @params);
        JsonRpcResponse<TResult> Call<TResult>(string method, params object[] @params);
    }
}
