/*
 * JSON-named pair linking a label number to a DotId. SetDotId finds dots through Label.
 */
using Newtonsoft.Json;

namespace Lanlaria.Medicine.Common.Models.Auscultation
{
    public class DummyDot
    {
        #region Public Properties

        [JsonProperty("Номер метки")]
        public int Label { get; set; }

        [JsonProperty("Id точки в ПО")]
        public int DotId { get; set; }

        #endregion
    }
}
