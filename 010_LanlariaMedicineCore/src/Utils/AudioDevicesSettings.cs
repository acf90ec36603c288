/*
 * Collects the active playback endpoints reported by Windows Core Audio and the devices saved in
 * configuration. The selection can then be edited and written back with SaveSettings. The
 * constructor fills both lists.
 */
using System.Collections.Generic;
using NAudio.CoreAudioApi;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Domain.SoundPlayers;

namespace Lanlaria.Medicine.Core.Utils
{
    public class AudioDevicesSettings
    {
        public List<AudioDevice> AllAudioDevices { get; set; } = new List<AudioDevice>();
        public List<AudioDevice> SelectedAudioDevices { get; set; } = new List<AudioDevice>();
        public AudioDevicesSettings()
        {
            GetAllConnectedDevices();
            GetDevicesFromConfig();

        }

        private void GetAllConnectedDevices()
        {
            var enumerator = new MMDeviceEnumerator();
            foreach (var wasapi in enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active))
            {
                // Splitting on braces leaves the last braced part second to last. For example,
                // "{a}.{b}" gives "", "a", ".", "b", "" and picks "b". ManyDevicesSoundPlayer
                // passes this value to Guid.Parse.
                string[] split = wasapi.ID.Split(new char[] { '{', '}' });
                AudioDevice device = new AudioDevice() { Guid = split[split.Length - 2], Name = wasapi.FriendlyName, State = "Active" };
                AllAudioDevices.Add(device);
            }
        }

        private void GetDevicesFromConfig()
        {
            var configAudioDevices = AudioDevicesConfiguration.Default.AudioDevices;
            // An empty configuration leaves SelectedAudioDevices empty, and the multi-device
            // player then uses the default device.
            if (configAudioDevices.Count == 0)
            {
                return;
            }

            foreach (var audioDevice in configAudioDevices)
            {
                SelectedAudioDevices.Add(audioDevice);
            }
        }

        public void SaveSettings()
        {
            // Players created after the save read the new list.
            AudioDevicesConfiguration.Default.AudioDevices = SelectedAudioDevices;
            AudioDevicesConfiguration.Default.Save();
        }
    }


}
