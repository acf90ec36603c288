/*
 * Exception form of a JSON-RPC error, with code, message and data serialized under their wire
 * names. Its Message and Data properties hide the base Exception members of the same name. The
 * constructor passes the same message text to the base class as well.
 */
using System;
using Newtonsoft.Json;

namespace ZeroJsonRpcClient
{
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class JsonRpcException : ApplicationException
    {
        #region Public properties

        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data", TypeNameHandling = TypeNameHandling.None, ItemTypeNameHandling = TypeNameHandling.None)]
        public object Data { get; set; }

        #endregion

        public JsonRpcException(int code, string message, object data) : base(message)
        {
            Code = code;
            Message = message;
            Data = data;
        }
    }
}
