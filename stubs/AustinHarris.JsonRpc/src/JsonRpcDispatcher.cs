// Stand-in replacement for AustinHarris.JsonRpc (not served): calls the [JsonRpcMethod] methods of
// the services it is given by the name a JSON-RPC 2.0 request carries.
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AustinHarris.JsonRpc
{
    public class JsonRpcDispatcher
    {
        private readonly JsonSerializer serializer;
        private readonly object[] services;

        /// <param name="settings">The serializer settings the clients write their requests with.</param>
        public JsonRpcDispatcher(JsonSerializerSettings settings, params object[] services)
        {
            serializer = JsonSerializer.Create(settings);
            this.services = services;
        }

        /// <summary>
        /// Takes a request and gives the response: the method's result, or an error object when the
        /// method is unknown, the parameters do not fit it or it throws.
        /// </summary>
        public string Handle(string request)
        {
            var response = new JObject { ["jsonrpc"] = "2.0" };
            try
            {
                var call = JObject.Parse(request);
                response["id"] = call["id"];
                var name = (string)call["method"];
                var target = services.SelectMany(service => service.GetType()
                        .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(method => method.Name == name && method.IsDefined(typeof(JsonRpcMethodAttribute), true))
                        .Select(method => new { service, method }))
                    .FirstOrDefault();
                if (target == null)
                {
                    response["error"] = Error(-32601, $"Method not found: {name}", null);
                    return response.ToString(Formatting.None);
                }

                var parameters = target.method.GetParameters();
                var values = (call["params"] as JArray) ?? new JArray();
                if (values.Count != parameters.Length)
                {
                    response["error"] = Error(-32602, $"{name} takes {parameters.Length} parameters, not {values.Count}", null);
                    return response.ToString(Formatting.None);
                }

                var arguments = parameters.Select((parameter, i) => values[i].ToObject(parameter.ParameterType, serializer)).ToArray();
                var result = target.method.Invoke(target.service, arguments);
                response["result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, serializer);
            }
            catch (Exception exception)
            {
                var cause = (exception as TargetInvocationException)?.InnerException ?? exception;
                response["error"] = Error(-32603, cause.Message, cause.ToString());
            }
            return response.ToString(Formatting.None);
        }

        private static JObject Error(int code, string message, string data)
        {
            return new JObject { ["code"] = code, ["message"] = message, ["data"] = data };
        }
    }
}
