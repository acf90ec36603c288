using System.Collections.Generic;
using System.IO;
using Lanlaria.Medicine.Domain.SoundPlayers;
using Lanlaria.Medicine.Core.Configuration.AdditionConf;

using Newtonsoft.Json;

namespace Lanlaria.Medicine.Core.Configuration
{
    /// <summary>
    /// Класс конфигурации банка звуковых устройств.
    /// </summary>
    public class AudioDevicesConfiguration
    {
        /// <summary>
        /// Название файла конфигурации банка звуковых устройств.
        /// </summary>
        private const string ConfigName = "Configs/AudioDevicesConfig.conf";

        /// <summary>
        /// Экземпляр класса конфигурации.
        /// </summary>
        private static AudioDevicesConfiguration instance;

        /// <summary>
        /// Объект синхронизации.
        /// </summary>
        private static readonly object SyncObj = new object();

        /// <summary>
        /// Свойство доступа к по умолчанию.
        /// </summary>
        public static AudioDevicesConfiguration Default
        {
            // Loaded once per process; later reads return the cached instance without touching the
            // file.
            get
            {
                // Unlocked fast path: a caller may see the instance before another thread's lock
                // block has finished.
                if (instance != null)
                    return instance;

                lock (SyncObj)
                {
                    // Another thread may have loaded it while this one waited for the lock.
                    if (instance != null)
                        return instance;

                    // File.WriteAllText fails if the folder is missing, so the folder is created
                    // before the default file is written.
                    if (!Directory.Exists("Configs"))
                        Directory.CreateDirectory("Configs");

                    // An existing file wins; its missing keys keep the initializer defaults.
                    if (File.Exists(ConfigName))
                        return instance = JsonConvert.DeserializeObject<AudioDevicesConfiguration>(File.ReadAllText(ConfigName));

                    instance = new AudioDevicesConfiguration();
                    // Writes the defaults on first run so the file exists for manual editing.
                    instance.Save();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Сохранение конфигурации.
        /// </summary>
        public void Save() => File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));

        /// <summary>
        /// Аудио устройства.
        /// </summary>
        [JsonProperty("Аудио устройства:")]
        public List<AudioDevice> AudioDevices { get; set; } = new List<AudioDevice>();
    }
}
