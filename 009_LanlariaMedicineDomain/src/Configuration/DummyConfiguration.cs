/*
 * Device settings with built-in defaults, stored as indented JSON in the Configs folder. Default
 * builds the single instance on first access: it loads the file when the file is present, and
 * otherwise saves a file of defaults. Because Save is private, the file is written only on that
 * first creation.
 */
using System.IO;
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Domain.Configuration
{
    public class DummyConfiguration
    {
        private const string ConfigName = "Configs/DummyConfiguration.conf";

        #region Public Properties

        /// <summary>
        /// Json.NET assigns only the keys present in the file, so a key missing from an older file
        /// keeps the default set here.
        /// </summary>
        [JsonProperty("Количество вдохов в минуту")]
        public int DefaultBreathingRate { get; set; } = 16;

        [JsonProperty("Давление на вдох по умолчанию")]
        public int DefaultResieverPressure { get; set; } = 190;

        [JsonProperty("Сила нажатия тензодатчика левой руки (кг)")]
        public int LeftHandVoltage { get; set; } = 5;

        [JsonProperty("Сила нажатия тензодатчика правой руки (кг)")]
        public int RightHandVoltage { get; set; } = 100;

        [JsonProperty("Порог при котором оповещать о заряде батареи")]
        public int BatteryPredicate { get; set; } = 25;

        [JsonProperty("Верхний порог заряда АКБ")]
        public int BatteryMax { get; set; } = 191;

        [JsonProperty("Нижний порог заряда АКБ")]
        public int BatteryMin { get; set; } = 0;

        [JsonProperty("Порог давления АД")]
        public int PressureLimit { get; set; } = 10;

        /// <summary>
        /// Serialized under the plain keys 1, 2 and 3. This first one has no initializer and so
        /// defaults to 0.
        /// </summary>
        [JsonProperty("1")]
        public int NotBrigthValue { get; set; }

        [JsonProperty("2")]
        public int MiddleBrigthValue { get; set; } = 125;

        [JsonProperty("3")]
        public int BrigthValue { get; set; } = 255;

        [JsonProperty("Время пота в команде (мс)")]
        public int SweatCommandTime { get; set; } = 500;

        private static DummyConfiguration instance;
        private static readonly object SyncObj = new object();

        /// <summary>
        /// The folder check, the file read and the first save all happen inside the lock, after a
        /// second null test, so concurrent first calls produce one instance and one write.
        /// </summary>
        public static DummyConfiguration Default
        {
            get
            {
                if (instance != null)
                    return instance;

                lock (SyncObj)
                {
                    if (instance != null)
                        return instance;

                    if (!Directory.Exists("Configs"))
                        Directory.CreateDirectory("Configs");

                    if (File.Exists(ConfigName))
                    {
                        instance = JsonConvert.DeserializeObject<DummyConfiguration>(File.ReadAllText(ConfigName));
                        return instance;
                    }

                    instance = new DummyConfiguration();
                    instance.Save();
                    return instance;
                }
            }
        }

        #endregion

        #region Private Methods

        private void Save()
        {
            File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        #endregion
    }
}
