/*
 * Holds the test-module question count and shuffle flag, loaded lazily through Default from a JSON
 * file under Configs. If the file is missing, the defaults are created and written out. Setters
 * are private, so values come only from the file or the initializers.
 */
using System.IO;

using Newtonsoft.Json;

namespace Lanlaria.Medicine.Core.Configuration
{
    /// <summary>
    /// Класс конфигурации модуля тестирования.
    /// </summary>
    public class TestModuleConfiguration
    {
        /// <summary>
        /// Название файла конфигурации модуля тестирования.
        /// </summary>
        private const string ConfigName = "Configs/TestModuleConfiguration.conf";

        /// <summary>
        /// Экземпляр класса конфигурации.
        /// </summary>
        private static TestModuleConfiguration instance;

        /// <summary>
        /// Объект синхронизации.
        /// </summary>
        private static readonly object SyncObj = new object();

        /// <summary>
        /// Свойство доступа к по умолчанию.
        /// </summary>
        public static TestModuleConfiguration Default
        {
            get
            {
                // Fast path: once an instance exists, callers skip the lock.
                if (instance != null)
                    return instance;

                // Loading, and creating the default file, happen under the lock so that concurrent
                // callers are serialized.
                lock (SyncObj)
                {
                    if (!Directory.Exists("Configs"))
                        Directory.CreateDirectory("Configs");

                    if (File.Exists(ConfigName))
                        return instance = JsonConvert.DeserializeObject<TestModuleConfiguration>(File.ReadAllText(ConfigName));

                    // The instance is assigned before Save runs, so if Save throws, the in-memory
                    // defaults are still cached for the next call.
                    instance = new TestModuleConfiguration();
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
        /// The key text defines 0 as all questions of the test.
        /// </summary>
        [JsonProperty("Количество вопросов (0 - означает все вопросы теста)")]
        public int QuestionCount { get; private set; } = 30;

        [JsonProperty("Перемешивание вопросов")]
        public bool CanShuffle { get; private set; } = true;
    }
}
