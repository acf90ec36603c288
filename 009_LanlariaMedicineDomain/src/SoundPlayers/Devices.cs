/*
 * Wraps the audio device list under a single JSON key for Newtonsoft serialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Domain.SoundPlayers
{
    public class Devices
    {
        [JsonProperty("Аудио устройства:")] public List<AudioDevice> AudioDevices { get; set; }
    }
}
