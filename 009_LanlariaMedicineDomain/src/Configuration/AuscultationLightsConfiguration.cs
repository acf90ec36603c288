/*
 * Process-wide settings object listing the dots to light up, kept as JSON in the Configs folder.
 * Defalult loads the file once, or creates and saves an empty one. Update seeds the list from the
 * given dots only while the list is still empty, so entries already in the file are kept.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using LightDots = Lanlaria.Medicine.Domain.Auscultation.LightDots;

namespace Lanlaria.Medicine.Domain.Configuration
{
    public class AuscultationLightsConfiguration
    {
        private const string ConfigName = "Configs/AuscultationLightsConfiguration.conf";

        private static AuscultationLightsConfiguration instance;
        private static readonly object SyncObj = new object();

        public static AuscultationLightsConfiguration Defalult
        {
            get
            {
                if (instance != null)
                    return instance;

                if (!Directory.Exists("Configs"))
                    Directory.CreateDirectory("Configs");

                lock (SyncObj)
                {
                    if (instance != null)
                        return instance;

                    if (File.Exists(ConfigName))
                    {
                        instance = JsonConvert.DeserializeObject<AuscultationLightsConfiguration>(File.ReadAllText(ConfigName));
                        return instance;
                    }

                    instance = new AuscultationLightsConfiguration();
                    instance.Save();
                    return instance;
                }
            }
        }

        #region Public Properties

        [JsonProperty("Точки подсветки аускультации")]
        public List<LightDots> Dots { get; set; } = new List<LightDots>();

        #endregion

        #region Public Methods

        public void Save()
        {
            File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        /// <summary>
        /// Returns at once if any entry exists. Each new entry takes its DotId, type and name from
        /// the dot, while LightNumber stays 0. For example, three dots yield three entries, each
        /// with light number 0.
        /// </summary>
        public void Update(List<Dot> dots)
        {
            if (Dots.Count != 0)
                return;

            foreach (var dot in dots)
            {
                Dots.Add(new LightDots
                {
                    DotId = dot.DotId, AuscultationType = dot.Type, Name = dot.Name
                });
            }
            Save();
        }

        #endregion
    }
}
