/*
 * Loads the simulator settings once from a JSON file in a Configs folder under the working
 * directory, and shares that one instance through the static Default property. The first read of
 * Default creates the folder if needed. It then either deserializes the file, or builds an
 * instance from the property defaults, fills in a version entry and writes it out at once. Other
 * code reads and changes the shared instance in memory, and changes reach the file only when Save
 * is called.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using SymeTix.Common.Enums;
using Serilog;
using IContainer = System.ComponentModel.IContainer;

namespace SymeTix.Core.Configuration
{
    /// <summary>
    /// Главный класс конфигурации, объединяет в себе связь с адаптером устройства, а так же конфигурацию версии тренажера.
    /// </summary>
    public class SymeTixConfiguration
    {
        /// <summary>
        /// This path is relative, so the file sits under the process working directory and not
        /// necessarily beside the executable.
        /// </summary>
        private const string ConfigName = "Configs/SymeTixConfiguration.conf";
        private static SymeTixConfiguration instance;
        private static readonly object SyncObj = new object();
        public static Action UpdateConfigurationAction;
        /// <summary>
        /// The JsonProperty labels are the literal keys written to and read from the file, so
        /// renaming one makes existing files lose that setting on load.
        /// </summary>
        [JsonProperty("Тип подключения(USB/WIFI):")]
        public AdapterType ConnectionType { get; set; }
        [JsonProperty("IP - адрес манекена:")]
        public string DummyIp { get; set; } = "192.168.0.101";
        [JsonProperty("Порт манекена:")]
        public int DummyPort { get; set; } = 4001;
        [JsonProperty("COM-порт:")]
        public string ComPort { get; set; } = "COM3";
        [JsonProperty("Baud-Rate")]
        public int BaudRate { get; set; } = 9600;
        [JsonProperty("Блокировка тренажера после оживления/смерти")]
        public bool BlockAfterFinish { get; set; }
        [JsonProperty("Конфигурация тренажера")]
        public VersionConfiguration VersionConfiguration { get; set; }

        public static SymeTixConfiguration Default
        {
            get
            {
                // The unlocked check lets later reads skip the lock; a second thread that waited
                // on the lock takes the instance the first one loaded.
                if (instance != null)
                    return instance;

                lock (SyncObj)
                {
                    if (instance != null)
                        return instance;

                    if (!Directory.Exists("Configs"))
                    {
                        Directory.CreateDirectory("Configs");
                    }

                    if (File.Exists(ConfigName))
                    {
                        // Newtonsoft.Json constructs the object first and then sets the keys it
                        // finds. Keys missing from the file keep the initializer defaults, such as
                        // port 4001 and 9600 baud, and VersionConfiguration stays null unless the
                        // file holds it.
                        instance = JsonConvert.DeserializeObject<SymeTixConfiguration>(File.ReadAllText(ConfigName));
                        return instance;
                    }

                    instance = new SymeTixConfiguration();
                    // Takes the last entry of the version collection. When that collection is
                    // null, the null-conditional index yields null and VersionConfiguration stays
                    // null.
                    instance.VersionConfiguration = VersionCollectionConfiguration.Default.VersionCollection?[VersionCollectionConfiguration.Default.VersionCollection.Count - 1];
                    // Saving the new instance right away means the next start takes the file
                    // branch above.
                    instance.Save();

                    return instance;
                }
            }
        }

        public void Save()
        {
            // Overwrites the whole file with indented JSON of every property, including the
            // version block. The Configs folder must already exist, which reading Default first
            // ensures.
            File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }

    /// <summary>
    /// Конкретная версия тренажера.
    /// </summary>
    public class VersionConfiguration
    {
        [JsonProperty("Название версии")]
        public string VersionName { get; set; }

        [JsonProperty("Количество режимов")]
        public int ScenarioCount { get; set; }

        [JsonProperty("Есть режим Клиническая смерть.Экзамен")]
        public bool HasClinicalDeathExam { get; set; }

        [JsonProperty("Есть режим Бессознательное состояние")]
        public bool HasComa { get; set; }

        [JsonProperty("Есть режим Перелом костей голени")]
        public bool HasBrokenLeg { get; set; }

        [JsonProperty("Есть режим Ранение бедренной артерии")]
        public bool HasArterialBlood { get; set; }

        [JsonProperty("Есть режим Клиническая смерть и ранение бедренной артерии")]
        public bool HasClinicalDeathWithArterialBlood { get; set; }

        [JsonProperty("Есть режим Безвентиляционная реанимация")]
        public bool HasVentilationFreeReanimation { get; set; }

        [JsonProperty("Есть режим Безвентиляционная реанимация. Экзамен")]
        public bool HasVentilationFreeReanimationExam { get; set; }
    }
}
