/*
 * Process-wide settings object holding the list of ChangingDot records, read from and written to a
 * JSON file in the Configs folder under the working directory. Defalult lazily loads that file, or
 * creates and saves an empty one. Update fills the list from the given dots and dummy dots and
 * rewrites the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using ChangingDot = Lanlaria.Medicine.Domain.Auscultation.ChangingDot;

namespace Lanlaria.Medicine.Domain.Configuration
{
    public class AuscultationDotsConfiguration
    {
        private const string ConfigName = "Configs/AuscultationDotsConfiguration.conf";

        private static AuscultationDotsConfiguration instance;
        private static readonly object SyncObj = new object();

        /// <summary>
        /// The second null test inside the lock stops two threads from both loading the file. The
        /// folder is created before the lock, so the write in Save finds it.
        /// </summary>
        public static AuscultationDotsConfiguration Defalult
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
                        instance = JsonConvert.DeserializeObject<AuscultationDotsConfiguration>(File.ReadAllText(ConfigName));
                        return instance;
                    }

                    instance = new AuscultationDotsConfiguration();
                    instance.Save();
                    return instance;
                }
            }
        }

        #region Public Properties

        [JsonProperty("Точки аускультации")]
        public List<ChangingDot> Dots { get; set; } = new List<ChangingDot>();

        #endregion

        #region Public Methods

        public void Save()
        {
            File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        /// <summary>
        /// Appends one entry per dot without clearing Dots, so a second call adds each dot again. A
        /// dot's DummysId holds every dummy dot whose DotId equals its DotId, or an empty list if
        /// there is none.
        /// </summary>
        public void Update(List<DummyDot> dummyDots, List<Dot> dots)
        {
            foreach (var dot in dots)
            {
                Dots.Add(new ChangingDot
                {
                    Id = dot.Id, 
                    Name = dot.Name, 
                    DotId = dot.DotId,
                    DummysId = dummyDots.Where(i=>i.DotId == dot.DotId).ToList()
                });
            }
            
            Save();
        }

        #endregion
    }
}
