/*
 * Request body; the version is fixed at "2.0" and params are always sent positionally as an array.
 */
using Newtonsoft.Json;

namespace ZeroJsonRpcClient.Data
{
    public class JsonRpcRequest
    {
        [JsonProperty("jsonrpc")]
        public string Version => "2.0";

        [JsonProperty("method")]
        public string Method { get; set; }

        [JsonProperty("params")]
        public object[] Params { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
