/*
 * Loads eyelid, pupil, blink and illumination settings for the eye module from a JSON file under
 * Configs the first time the type is used. If the file is missing, it writes one with the
 * defaults. GetInstance returns that single loaded object. Setters are public, but only the
 * private Save writes the file, and only when the file is first created.
 */
using System.IO;

using Newtonsoft.Json;

namespace Lanlaria.Medicine.Core.Configuration
{
    /// <summary>
    /// Класс конфигурации модуля глаз.
    /// </summary>
    public class EyeConfiguration
    {
        /// <summary>
        /// Название файла конфигурации.
        /// </summary>
        private const string ConfigName = "Configs/EyeConfiguration.conf";

        [JsonProperty("Значение для закрытого левого века")]
        public int LeftCloseEyelid { get; set; } = 170;

        [JsonProperty("Значение для открытого левого века")]
        public int LeftOpenEyelid { get; set; } = 245;

        [JsonProperty("Значение для закрытого правого века")]
        public int RightCloseEyelid { get; set; } = 170;

        [JsonProperty("Значение для открытого правого века")]
        public int RightOpenEyelid { get; set; } = 245;

        [JsonProperty("Минимальное время между морганиями (мс)")]
        public int MinTimeBitweenBlinks { get; set; } = 3000;

        [JsonProperty("Случайный разброс времени моргания (мс)")]
        public int RangeTimeBitweenBlinks { get; set; } = 500;

        [JsonProperty("Время моргания (мс)")]
        public int BlinkTime { get; set; } = 300;

        /// <summary>
        /// Eyelid defaults have closed (170) below open (245), while pupil defaults have closed
        /// (180) above open (105), so the two pairs run in opposite directions.
        /// </summary>
        [JsonProperty("Значение для закрытого левого зрачка")]
        public int LeftClosePupil { get; set; } = 180;

        [JsonProperty("Значение для открытого левого зрачка")]
        public int LeftOpenPupil { get; set; } = 105;

        [JsonProperty("Значение для закрытого правого зрачка")]
        public int RightClosePupil { get; set; } = 180;

        [JsonProperty("Значение для открытого правого зрачка")]
        public int RightOpenPupil { get; set; } = 105;

        [JsonProperty("Время ответа зрачков (задержка сигнала с зрачков, мс)")]
        public int PupillaryResponseTime { get; set; } = 60;

        [JsonProperty("Полувремя сужения (время в течении которого зрачок напаловину адаптируется к свету) (мс)")]
        public int PupilHalfTime { get; set; } = 375;

        /// <summary>
        /// The normal-illumination bounds are set per eye and differ by default: left 1 to 240,
        /// right 5 to 270.
        /// </summary>
        [JsonProperty("Максимальное значение нормального освещения левого глаза")]
        public int MaxLeftNormalIllumination { get; set; } = 240;

        [JsonProperty("Минимальное значение нормального освещения левого глаза")]
        public int MinLeftNormalIllumination { get; set; } = 1;

        [JsonProperty("Максимальное значение нормального освещения правого глаза")]
        public int MaxRightNormalIllumination { get; set; } = 270;

        [JsonProperty("Минимальное значение нормального освещения правого глаза")]
        public int MinRightNormalIllumination { get; set; } = 5;

        [JsonProperty("Нормальный размер левого зрачка")]
        public double LeftNormalPupilSize { get; set; } = 0.425;

        [JsonProperty("Нормальный размер правого зрачка")]
        public double RightNormalPupilSize { get; set; } = 0.5;

        [JsonProperty("Время между перестройками глаз (мс)")]
        public int TimeBetweenRebuilding { get; set; } = 60000;

        [JsonProperty("Время перестройками глаз (мс)")]
        public int TimeRebuilding { get; set; } = 2000;

        /// <summary>
        /// This property is a byte, so the file value must lie between 0 and 255; anything outside
        /// that range fails deserialization.
        /// </summary>
        [JsonProperty("Значения для перестройки")]
        public byte AdjustmentValue { get; set; } = 250;

        /// <summary>
        /// The static initializer runs Default once before the type is first used. On the load path
        /// Default also assigns this field, and the initializer then stores the same object. A
        /// malformed file surfaces as TypeInitializationException.
        /// </summary>
        private static EyeConfiguration instance = Default();

        /// <summary>
        /// Метод доступа к экземпляру класса конфигурации.
        /// </summary>
        /// <returns> Экземпляр класса конфигурации. </returns>
        public static EyeConfiguration GetInstance() => instance;

        /// <summary>
        /// Вернуть новый экземпляр класса со значениями по умолчанию.
        /// </summary>
        /// <returns> Конфиг со значениями по умолчанию. </returns>
        private static EyeConfiguration Default()
        {
            // The directory must exist before Save can write into it on the default path.
            if (!Directory.Exists("Configs"))
                Directory.CreateDirectory("Configs");

            // Keys missing from the file keep their initializer values, because Newtonsoft sets
            // only the keys it finds.
            if (File.Exists(ConfigName))
                return instance = JsonConvert.DeserializeObject<EyeConfiguration>(File.ReadAllText(ConfigName));

            // With no file, the defaults are created and written out. Edits to the file take
            // effect on the next process start.
            var @default = new EyeConfiguration();

            @default.Save();

            return @default;
        }

        /// <summary>
        /// Сохранение конфигурации.
        /// </summary>
        private void Save() => File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
    }
}
