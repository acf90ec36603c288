using System.IO;
using Lanlaria.Medicine.Core.Configuration.AdditionConf;

using Newtonsoft.Json;

namespace Lanlaria.Medicine.Core.Configuration
{
    /// <summary>
    /// Класс конфигурации центрального модуля.
    /// </summary>
    public class CoreConfiguration
    {
        /// <summary>
        /// Название файла конфигурации центрального модуля.
        /// </summary>
        private const string ConfigName = "Configs/DummyDetailsConfig.conf";

        /// <summary>
        /// Экземпляр класса конфигурации.
        /// </summary>
        private static CoreConfiguration instance;

        /// <summary>
        /// Объект синхронизации.
        /// </summary>
        private static readonly object SyncObj = new object();

        /// <summary>
        /// Свойство доступа к по умолчанию.
        /// </summary>
        public static CoreConfiguration Default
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
                        return instance = JsonConvert.DeserializeObject<CoreConfiguration>(File.ReadAllText(ConfigName));

                    instance = new CoreConfiguration();
                    // Save is private, so this first-run write is the only place this file is
                    // written.
                    instance.Save();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Сохранение конфигурации.
        /// </summary>
        private void Save() => File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));

        /// <summary>
        /// Ip-адрес манекена.
        /// </summary>
        [JsonProperty("IP - адрес манекена:")]
        public string DummyIp { get; set; } = "192.168.0.101";

        /// <summary>
        /// Порт манекена.
        /// </summary>
        [JsonProperty("Порт манекена:")]
        public int DummyPort { get; set; } = 4001;

        /// <summary>
        /// ComPort-порт манекена.
        /// </summary>
        [JsonProperty("COM-порт:")]
        public string ComPort { get; set; } = "COM3";

        /// <summary>
        /// IP-адрес тонометра.
        /// </summary>
        [JsonProperty("Адрес устройства руки АД:")]
        public string ArterialPressureIp { get; set; } = "192.168.0.102";

        /// <summary>
        /// Порт модуля тонометра.
        /// </summary>
        [JsonProperty("Порт устройства руки АД:")]
        public int ArterialPressurePort { get; set; } = 4001;

        /// <summary>
        /// Значения по умолчанию.
        /// </summary>
        [JsonProperty("Показатели манекена по умолчанию:")]
        public DefaultValues Values { get; set; } = new DefaultValues();
    }
}
