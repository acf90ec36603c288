/*
 * Wire shape of the JSON-RPC error object; only the attributed code, message and data members are
 * serialized.
 */
using System;
using Newtonsoft.Json;

namespace ZeroJsonRpcClient.Data
{
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class JsonRpcError
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// With type names turned off for this member, no type metadata is written for or read from
        /// the free-form data value.
        /// </summary>
        [JsonProperty("data", TypeNameHandling = TypeNameHandling.None, ItemTypeNameHandling = TypeNameHandling.None)]
        public object Data { get; set; }

        public JsonRpcError(int code, string message, object data)
        {
            Code = code;
            Message = message;
            Data = data;
        }
    }
}
