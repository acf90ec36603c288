/*
 * Network settings nested in the CPR module configuration: one IP and four numbered ports, each
 * keeping its initializer when the file omits its key.
 */
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Core.Configuration.AdditionConf
{
    public class NetworkConfiguration
    {
        [JsonProperty("Ip адрес")]
        public string Ip { get; set; } = "127.0.0.1";

        [JsonProperty("Порт 1")]
        public int Port1 { get; set; } = 4001;

        [JsonProperty("Порт 2")]
        public int Port2 { get; set; } = 4002;

        [JsonProperty("Порт 3")]
        public int Port3 { get; set; } = 4005;

        [JsonProperty("Порт 4")]
        public int Port4 { get; set; } = 4004;
    }
}
