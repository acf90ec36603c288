/*
 * Loads one shared settings object from a JSON file in a relative Configs folder: a list of
 * integer tag numbers and a sound path. The Default getter uses double-checked locking on a static
 * lock object. The first caller creates the folder if needed, then either deserializes the
 * existing file or builds the defaults and writes them out indented. Later calls return the cached
 * instance without touching the disk.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Domain.Configuration
{
    public class ArterialPressureDotsConfiguration
    {
        private const string ConfigName = "Configs/ArterialPressureDotsConfiguration.conf";
        private static readonly object SyncObj = new object();

        /// <summary>
        /// Replace makes a list read from the file take the place of the default list; without it,
        /// Newtonsoft would append the file's numbers to the default entry.
        /// </summary>
        [JsonProperty("Номера радио-меток АД", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<int> ArterialPressureDots { get; set; } = new List<int>() { 1092224136 };

        [JsonProperty("Номер звука АД")]
        public string SoundPath { get; set; } = "/Sounds/ArterialPressure/071.mp3";

        private static ArterialPressureDotsConfiguration instance;
        public static ArterialPressureDotsConfiguration Default
        {
            get
            {
                if (instance != null)
                {
                    return instance;
                }

                lock (SyncObj)
                {
                    // Checked again inside the lock so that two threads that both saw null before
                    // locking load the file only once.
                    if (instance != null)
                    {
                        return instance;
                    }

                    // The folder and file paths are relative, so they resolve against the
                    // process's current working directory.
                    if (!Directory.Exists("Configs"))
                    {
                        Directory.CreateDirectory("Configs");
                    }
                    if (File.Exists(ConfigName))
                    {
                        instance = JsonConvert.DeserializeObject<ArterialPressureDotsConfiguration>(File.ReadAllText(ConfigName));
                        return instance;
                    }

                    // Writing the defaults on first run leaves a file that can be edited and is
                    // picked up on the next start.
                    instance = new ArterialPressureDotsConfiguration();
                    instance.Save();
                    return instance;
                }
            }
        }

        private void Save()
        {
            File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
