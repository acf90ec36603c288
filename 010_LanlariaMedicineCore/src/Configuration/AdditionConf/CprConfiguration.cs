/*
 * Holds the CPR scoring parameters that the CPR module configuration nests under its CPR settings
 * key. Newtonsoft reads and writes each property under the key string in its attribute. Keys
 * missing from the file keep their initializer values.
 */
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Core.Configuration.AdditionConf
{
    public class CprConfiguration
    {
        /// <summary>
        /// This property has no initializer, so it stays 0 unless the file sets it.
        /// SnapshotConfiguration copies it as CompressionRateEfficiencyParameter.
        /// </summary>
        [JsonProperty("Параметр расчета темпа копресии 1")]
        public int CompressionRateEfficiencyParameter1 { get; set; }

        [JsonProperty("Количество компрессий")]
        public int CompressionCount { get; set; } = 30;

        [JsonProperty("Количество вентиляций")]
        public int VentilationCount { get; set; } = 2;

        [JsonProperty("Время реанимации в минутах")]
        public int ReanimationMinutes { get; set; } = 3;

        [JsonProperty("Параметр расчета выпуска копресии")]
        public int RealeaseEfficiencyParameter { get; set; } = 30;

        [JsonProperty("Параметр расчета глубины копресии")]
        public int DepthEfficiencyParameter { get; set; } = 60;

        [JsonProperty("Параметр расчета темпа копресии 2")]
        public int CompressionRateEfficiencyParameter2 { get; set; } = 140;

        /// <summary>
        /// SnapshotConfiguration copies this value into the snapshot as CurrentRateTimeInSeconds.
        /// </summary>
        [JsonProperty("Время в секундах для расчета текущего темпа")]
        public int TimeInSecondsForCurrentRate { get; set; } = 5;

        [JsonProperty("Параметр расчета эффективности вентиляции 1")]
        public int VentilationEfficiencyParameter1 { get; set; } = 400;

        [JsonProperty("Параметр расчета эффективности вентиляции 2")]
        public int VentilationEfficiencyParameter2 { get; set; } = 800;

    }
}
