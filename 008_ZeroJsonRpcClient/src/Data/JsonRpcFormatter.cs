/*
 * Builds request JSON and parses response JSON with one shared set of Json.NET options. The
 * settings are static and settable, so a change affects every client in the process.
 */
using Newtonsoft.Json;

namespace ZeroJsonRpcClient.Data
{
    public static class JsonRpcFormatter
    {
        /// <summary>
        /// Dates are handled as UTC and no type names are emitted, for both requests and responses.
        /// </summary>
        public static JsonSerializerSettings JsonSerializerSettings { get; set; } =
            new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            };

        public static string RequestSerialize(string method, string id, params object[] @params)
        {
            var request = new JsonRpcRequest
            {
                Method = method,
                Id = id,
                Params = @params
            };

            return JsonConvert.SerializeObject(request, JsonSerializerSettings);
        }

        public static JsonRpcResponse<T> ResponseDeserialize<T>(string jsonResponse)
        {
            // An empty reply string yields null here, and the client reads that as a timeout;
            // malformed JSON throws from Json.NET instead.
            return JsonConvert.DeserializeObject<JsonRpcResponse<T>>(jsonResponse, JsonSerializerSettings);
        }

        public static JsonRpcResponse ResponseDeserialize(string jsonResponse)
        {
            return JsonConvert.DeserializeObject<JsonRpcResponse>(jsonResponse, JsonSerializerSettings);
        }
        
    }
}
