/*
 * Eye and pupil settings with defaults, held as indented JSON in the Configs folder. Unlike the
 * other configurations, the single instance is built by the static field initializer, which calls
 * Default when the type is first used, and GetInstance only returns that field. The file is read
 * once per process and written only when it did not already exist.
 */
using System.IO;
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Domain.Configuration
{
    public class EyeConfiguration
    {
        private const string ConfigName = "Configs/EyeConfiguration.conf";

        #region Public Properties

        [JsonProperty("Коэфициент адаптации зрачка для  нормального освещения:")]
        public double AdaptationPupilCoeff { get; set; } = 0.015;

        [JsonProperty("Значение отклонения для адаптации зрачка:")]
        public int DeviationAdaptationPupilValue { get; set; } = 5;

        [JsonProperty("Минимальное значение изменения освещенности на cужение зрачка:")]
        public int MinClosingPupilValue { get; set; } = 30;

        [JsonProperty("Максимальное значение изменения освещенности на сужение зрачка:")]
        public int MaxClosingPupilValue { get; set; } = 180;

        [JsonProperty("Минимальное значение изменения освещенности на расширение зрачка:")]
        public int MinOpeningPupilValue { get; set; } = -40;

        [JsonProperty("Максимальное значение изменения освещенности на расширение зрачка:")]
        public int MaxOpeningPupilValue { get; set; } = -1;

        [JsonProperty("Значение левого открытого глаза:")]
        public int OpenLeftEyeValue { get; set; } = 245;

        [JsonProperty("Значение левого закрытого глаза:")]
        public int CloseLeftEyeValue { get; set; } = 170;

        [JsonProperty("Значение правого открытого глаза:")]
        public int OpenRightEyeValue { get; set; } = 245;

        [JsonProperty("Значение правого закрытого глаза:")]
        public int CloseRightEyeValue { get; set; } = 170;

        [JsonProperty("Время одного моргания (мсек):")]
        public int BlinkTime { get; set; } = 200;

        [JsonProperty("Значение закрытого левого зрачка:")]
        public int LeftPupilClose { get; set; } = 130;

        [JsonProperty("Значение открытого левого зрачка:")]
        public int LeftPupilOpen { get; set; } = 180;

        [JsonProperty("Значение закрытого правого зрачка:")]
        public int RightPupilClose { get; set; } = 130;

        [JsonProperty("Значение открытого правого зрачка:")]
        public int RightPupilOpen { get; set; } = 180;

        [JsonProperty("Нормальное значение освященности левого глаза:")]
        public int LeftNormValue { get; set; } = 135;

        [JsonProperty("Нормальное значение освященности правого глаза:")]
        public int RightNormValue { get; set; } = 145;

        [JsonProperty("Минимальное значение изменения света, при котором есть реакция:")]
        public int MinDeviation { get; set; } = 2;

        [JsonProperty("Значение замедления скорости изменения зрачков:")]
        public int AntiPupilChangeSpeed { get; set; } = 2;

        #endregion

        #region Public Methods

        /// <summary>
        /// A call here is often what first touches the type, so Default runs before this returns. A
        /// failure there, such as unreadable JSON, surfaces as TypeInitializationException and
        /// leaves the type unusable for the rest of the process.
        /// </summary>
        public static EyeConfiguration GetInstance()
        {
            return instance;
        }

        #endregion

        #region Creator Methods

        /// <summary>
        /// Runs during type initialization, which the runtime performs once, so it takes no lock.
        /// When the file exists it sets instance itself. Otherwise it returns the new object and
        /// the field initializer stores it, so both paths end with instance set.
        /// </summary>
        private static EyeConfiguration Default()
        {
            if (!Directory.Exists("Configs"))
                Directory.CreateDirectory("Configs");

            if (File.Exists(ConfigName))
            {
                instance = JsonConvert.DeserializeObject<EyeConfiguration>(File.ReadAllText(ConfigName));
                return instance;
            }

            var config = new EyeConfiguration();
            config.Save();
            return config;
        }

        #endregion

        #region Service Methods

        private void Save()
        {
            File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// ConfigName is a constant, so Default can read it even though this initializer is the
        /// only static one and runs when the type is first used.
        /// </summary>
        private static EyeConfiguration instance = Default();

        #endregion
    }
}
