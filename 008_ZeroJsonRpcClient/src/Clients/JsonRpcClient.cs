/*
 * Turns a method name and arguments into a JSON-RPC request and hands it to the sender with the
 * configured timeout. It then deserializes the reply text into a response object. A reply that
 * arrives as an empty string deserializes to null and is raised as a receive timeout.
 */
using System;
using ZeroJsonRpcClient.Data;
using ZeroJsonRpcClient.Network;


namespace ZeroJsonRpcClient.Clients
{
    public class JsonRpcClient : IJsonRpcClient
    {
        private readonly IRequestSender sender;

        public ClientSettings Settings { get; } = new ClientSettings();

        internal JsonRpcClient(IRequestSender sender)
        {
            this.sender = sender;
        }

        public JsonRpcResponse<TResult> Call<TResult>(string method, params object[] @params)
        {
            var jsonResponse = InternalCall(method, @params);

            var response = JsonRpcFormatter.ResponseDeserialize<TResult>(jsonResponse);
            // Json.NET returns null for an empty string, and the sender returns an empty string
            // when no reply arrives within the timeout.
            if (response == null)
            {
                Errors.ReceivedTimeOut();
            }

            return response;
        }

        public JsonRpcResponse Call(string method, params object[] @params)
        {
            var jsonResponse = InternalCall(method, @params);

            var response = JsonRpcFormatter.ResponseDeserialize(jsonResponse);
            if (response == null)
            {
                Errors.ReceivedTimeOut();
            }

            return response;
        }

        private string InternalCall(string method, params object[] @params)
        {
            // A fresh GUID string is the request id, so every call carries a distinct id.
            var id = Guid.NewGuid();
            var jsonRpcString = JsonRpcFormatter.RequestSerialize(method, id.ToString(), @params);
            return sender.Send(jsonRpcString, Settings.RpcTimeout);
        }
    }
}
