/*
 * Loads the CPR module settings once, on first use of the type, from a JSON file under Configs. If
 * the file is missing, it writes one with the defaults. Setters are private, so values come only
 * from the initializers or the file. GetInstance hands every caller the same object.
 * SnapshotConfiguration copies the nested CPR parameters into the domain snapshot type, which the
 * ventilation table uses for its thresholds.
 */
using System.IO;
using Lanlaria.Medicine.Domain.Cpr.Snapshot;
using Lanlaria.Medicine.Core.Configuration.AdditionConf;
namespace Lanlaria.Medicine.Core.Configuration
{
    using Newtonsoft.Json;

    public class CprModuleConfiguration
    {
        private const string ConfigName = "Configs/CprModuleConfiguration.conf";

        /// <summary>
        /// This property has no initializer, so a file without this key leaves it at the enum's 0
        /// value, which the key text names as adult.
        /// </summary>
        [JsonProperty("Тип манекена (Взрослый - 0, Ребенок - 1)")]
        public ManekenType ManekenType { get; private set; }

        [JsonProperty("Максимальное значение компрессии с манекена")]
        public int MaxCompression { get; private set; } = 60;

        [JsonProperty("Минимальное значение компрессии с манекена")]
        public int MinCompression { get; private set; } = 6;

        [JsonProperty("Максимальное значение вентиляции с манекена")]
        public int MaxVentilation { get; private set; } = 29;

        [JsonProperty("Минимальное значение вентиляции с манекена")]
        public int MinVentilation { get; private set; } = 3;

        [JsonProperty("Коэфициент умножения компрессии")]
        public double CompressionCoef { get; private set; } = 2.0;

        [JsonProperty("Коэфициент умножения вентиляции")]
        public double VentilationCoef { get; private set; } = 30.0;

        [JsonProperty("Коэфициент расчета общей эффективности для компрессии")]
        public double CompressionTotalEfficiencyCoef { get; private set; } = 75.0;

        [JsonProperty("Коэфициент расчета общей эффективности для  вентиляции")]
        public double VentilationTotalEfficiencyCoef { get; private set; } = 25.0;

        [JsonProperty("Максимальное значение комперссии для взрослого")]
        public int CompressionSliderRangeAdult { get; private set; } = 84;

        [JsonProperty("Максимальное значение объема вентиляции для взрослого")]
        public int VentilationSliderRangeAdult { get; private set; } = 1200;

        [JsonProperty("Максимальное значение комперссии для ребенка")]
        public int CompressionSliderRangeBaby { get; private set; } = 84;

        [JsonProperty("Максимальное значение объема вентиляции для ребенка")]
        public int VentilationSliderRangeBaby { get; private set; } = 350;

        [JsonProperty("Порог обнуления датчика компресии(мм.)")]
        public int CompressionNoise { get; private set; } = 5;

        [JsonProperty("Имя манекена:")]
        public string ManekenName { get; private set; } = "Александра";

        [JsonProperty("Настройки сети")]
        public NetworkConfiguration Network { get; private set; } = new NetworkConfiguration();

        [JsonProperty("Настройки СЛР")]
        public CprConfiguration CprConfiguration { get; private set; } = new CprConfiguration();

        /// <summary>
        /// The static initializer runs Default once before the type is first used. A malformed file
        /// throws here, and every later access then throws TypeInitializationException.
        /// </summary>
        private static readonly CprModuleConfiguration instance = Default();

        /// <summary>
        /// The constructor is private, but Newtonsoft falls back to it when deserializing. That
        /// lets the initializers supply defaults for keys missing from the file.
        /// </summary>
        private CprModuleConfiguration()
        {
            if (!Directory.Exists("Configs"))
                Directory.CreateDirectory("Configs");
        }

        private static CprModuleConfiguration Default()
        {
            if (!Directory.Exists("Configs"))
                Directory.CreateDirectory("Configs");

            // An existing file is read as it is and never rewritten here, so keys missing from it
            // are added only if Save is called.
            if (File.Exists(ConfigName))
            {
                return JsonConvert.DeserializeObject<CprModuleConfiguration>(File.ReadAllText(ConfigName));
            }

            // When there is no file yet, the defaults are written out so the file exists to edit.
            var configuration = new CprModuleConfiguration();
            configuration.Save();
            return configuration;
        }

        public static CprModuleConfiguration GetInstance()
        {
            return instance;
        }


        /// <summary>
        /// Builds a new object on each call. Rate parameter 1 becomes
        /// CompressionRateEfficiencyParameter.
        /// </summary>
        public Domain.Cpr.Snapshot.Configuration SnapshotConfiguration()
        {
            return new Domain.Cpr.Snapshot.Configuration()
            {
                RealeaseEfficiencyParameter = CprConfiguration.RealeaseEfficiencyParameter,
                VentilationEfficiencyParameter1 = CprConfiguration.VentilationEfficiencyParameter1,
                VentilationEfficiencyParameter2 = CprConfiguration.VentilationEfficiencyParameter2,
                DepthEfficiencyParameter = CprConfiguration.DepthEfficiencyParameter,
                CompressionRateEfficiencyParameter = CprConfiguration.CompressionRateEfficiencyParameter1,
                CurrentRateTimeInSeconds = CprConfiguration.TimeInSecondsForCurrentRate,
            };
        }

        /// <summary>
        /// Overwrites the whole file with indented JSON. The path is relative, so it resolves
        /// against the process's current directory.
        /// </summary>
        public void Save() => File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
    }
}
