/*
 * Response body; the generic subclass adds the typed result, and the base form keeps only error
 * and id.
 */
using Newtonsoft.Json;

namespace ZeroJsonRpcClient.Data
{
    public class JsonRpcResponse<T> : JsonRpcResponse
    {
        [JsonProperty("result")]
        public T Result { get; set; }
    }

    public class JsonRpcResponse
    {
        [JsonProperty("jsonrpc")]
        public string Version => "2.0";

        [JsonProperty("error")]
        public JsonRpcError Error { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
