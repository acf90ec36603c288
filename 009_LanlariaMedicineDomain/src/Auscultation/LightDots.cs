/*
 * JSON record with Russian key names for the lights configuration file, tying a dot's name, DotId
 * and auscultation type to a light number.
 */
using Newtonsoft.Json;
using Lanlaria.Medicine.Common.Models.Auscultation;

namespace Lanlaria.Medicine.Domain.Auscultation
{
    public class LightDots
    {
        #region Public Properties

        [JsonProperty("Название точки")]
        public string Name { get; set; }

        [JsonProperty("Номер точки")]
        public int DotId { get; set; }

        [JsonProperty("Номер лампочки")]
        public int LightNumber { get; set; }

        [JsonProperty("Тип аускультации")]
        public AuscultationType AuscultationType { get; set; }

        #endregion
    }
}
