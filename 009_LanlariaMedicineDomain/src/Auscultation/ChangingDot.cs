/*
 * JSON record written to the dots configuration file under Russian key names, pairing a dot's Id,
 * name and DotId with the data-access dummy dots that share that DotId.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DataModels = Lanlaria.Medicine.DataAccess.Models.Auscultation;

namespace Lanlaria.Medicine.Domain.Auscultation
{
    public class ChangingDot
    {
        #region Public Properties

        [JsonProperty("Id точки")]
        public int Id { get; set; }

        [JsonProperty("Имя точки")]
        public string Name { get; set; }

        [JsonProperty("Id точки в ПО")]
        public int DotId { get; set; }

        [JsonProperty("Id радиоточки")]
        public List<DataModels.DummyDot> DummysId { get; set; } = new List<DataModels.DummyDot>();

        #endregion
    }
}
