/*
 * Maps one audio device's identifier, name and state to JSON using the key strings in the
 * attributes, trailing colons included.
 */
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Domain.SoundPlayers
{
    public class AudioDevice
    {
        [JsonProperty("Guid:")]
        public string Guid { get; set; }
        [JsonProperty("Имя:")]
        public string Name { get; set; }
        [JsonProperty("Состояние:")]
        public string State { get; set; }
    }
}
