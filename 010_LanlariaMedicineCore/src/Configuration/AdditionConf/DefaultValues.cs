/*
 * Default readings stored in the core configuration file. Absent keys keep these initializers, so
 * blood pressure defaults to a Pulsometry of systolic 120 over diastolic 80.
 */
using Lanlaria.Medicine.Domain.ArterialPressure;

using Newtonsoft.Json;

namespace Lanlaria.Medicine.Core.Configuration.AdditionConf
{
    public class DefaultValues
    {
        [JsonProperty("ЧСС:")]
        public int Chss { get; set; } = 80;

        [JsonProperty("Пульс:")]
        public int Pulse { get; set; } = 80;

        [JsonProperty("ЧДД:")]
        public int Chdd { get; set; } = 16;

        [JsonProperty("Давление:")]
        public Pulsometry ArterialPressure { get; set; } = new Pulsometry
        {
            Systolic = 120,
            Diastolic = 80
        };

        [JsonProperty("Темпиратура:")]
        public double Tempirature { get; set; } = 36.6;
    }
}
