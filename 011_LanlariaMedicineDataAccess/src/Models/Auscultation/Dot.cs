/*
 * Entity classes for auscultation data: listening dots, dummy dots, pathologies and recorded
 * sounds. JsonProperty attributes map some of their properties to Cyrillic JSON keys.
 */
using Newtonsoft.Json;
using System;
using Lanlaria.Medicine.Common.Models.Auscultation;

namespace Lanlaria.Medicine.DataAccess.Models.Auscultation
{
    public class Dot
    {
        [JsonProperty("Id точки")]
        public int Id { get; set; }
        [JsonProperty("Тип точки")]
        public AuscultationType Type { get; set; }
        [JsonProperty("Имя точки")]
        public string Name { get; set; }
        [JsonProperty("Id радиоточeк")]
        public int DummyId { get; set; }
        [JsonProperty("Id точки в ПО")]
        public int DotId { get; set; }
    }

    public class DummyDot
    {
        public int Id { get; set; }
        [JsonProperty("Номер метки")]
        public int Label { get; set; }
        /// <summary>
        /// Dot and DummyDot use the same JSON key for DotId, so both serialize that value under one
        /// name.
        /// </summary>
        [JsonProperty("Id точки в ПО")]
        public int DotId { get; set; }
    }

    public class Pathology
    {
        public int Id { get; set; }
        public AuscultationType Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class Sound
    {
        public int Id { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// DotId and PathologyId hold the foreign-key values behind the Dot and Pathology
        /// navigation properties. OnModelCreating sets only primary keys, so this pairing follows
        /// EF Core naming conventions.
        /// </summary>
        public int DotId { get; set; }
        public virtual Dot Dot { get; set; }
        public int PathologyId { get; set; }
        public virtual Pathology Pathology { get; set; }
        public AuscultationType AuscultationType { get; set; }
    }
}
