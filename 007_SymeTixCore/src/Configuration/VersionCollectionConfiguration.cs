/*
 * Loads a shared list of version configurations from a JSON file under a relative Configs folder.
 * If the file is missing, it writes a built-in list of ten entries there instead. The Default
 * property builds a single instance lazily, using double-checked locking, and later callers get
 * that cached object. Changes made to that object reach disk only when Save is called, and Save
 * rewrites the whole file from the object's current state.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SymeTix.Core.Configuration
{
    public class VersionCollectionConfiguration
    {
        /// <summary>
        /// This is a relative path, so it resolves against the process's current directory. Its
        /// folder prefix must match the directory that the Default getter creates.
        /// </summary>
        private const string ConfigName = "Configs/VersionConfiguration.conf";
        private static VersionCollectionConfiguration instance;
        private static readonly object SyncObj = new object();

        /// <summary>
        /// This is the JSON key under which the list is stored. A file without this exact key loads
        /// with VersionCollection left null.
        /// </summary>
        [JsonProperty("Список конфигураций")]
        public List<VersionConfiguration> VersionCollection { get; set; }

        public static VersionCollectionConfiguration Default
        {
            get
            {
                // This fast path skips the lock once the instance exists.
                if (instance != null)
                    return instance;
                lock (SyncObj)
                {
                    // Checked again inside the lock, because another thread may have set the
                    // instance while this one waited.
                    if (instance != null)
                        return instance;
                    // The directory is created first, so that the Save call on a fresh install has
                    // somewhere to write.
                    if (!Directory.Exists("Configs"))
                        Directory.CreateDirectory("Configs");
                    
                    if (File.Exists(ConfigName))
                    {
                        // The file's contents are used as they are, and no defaults are merged in.
                        // If deserialization throws, instance stays null and the next access tries
                        // the file again.
                        instance = JsonConvert.DeserializeObject<VersionCollectionConfiguration>(File.ReadAllText(ConfigName));
                        return instance;
                    }

                    // The instance is assigned before Save. If the write throws, later callers
                    // still get the in-memory defaults, but no file exists.
                    instance = new VersionCollectionConfiguration();
                    // The list must be filled before Save, or the written file would hold no
                    // entries.
                    instance.VersionCollection = InitDefaultConfigurations();
                    instance.Save();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Builds ten entries named Гриша-01 through Гриша-10, in pairs that are identical apart
        /// from the name. ScenarioCount rises 2, 3, 6, 9 across the pairs while flags switch on
        /// cumulatively. Entries 05 and 06 add the clinical-death exam and coma. Entries 07 and 08
        /// also add broken leg, arterial blood and clinical death with arterial blood. Entries 09
        /// and 10 turn every flag on. For example, Гриша-07 has ScenarioCount 6 with both
        /// ventilation-free flags still false.
        /// </summary>
        private static List<VersionConfiguration> InitDefaultConfigurations()
        {
            return new List<VersionConfiguration>
            {
                new VersionConfiguration()
                {
                    VersionName = "Гриша-01",
                    ScenarioCount = 2,
                    HasClinicalDeathExam = false,
                    HasComa = false,
                    HasBrokenLeg = false,
                    HasArterialBlood = false,
                    HasClinicalDeathWithArterialBlood = false,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-02",
                    ScenarioCount = 2,
                    HasClinicalDeathExam = false,
                    HasComa = false,
                    HasBrokenLeg = false,
                    HasArterialBlood = false,
                    HasClinicalDeathWithArterialBlood = false,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-03",
                    ScenarioCount = 2,
                    HasClinicalDeathExam = false,
                    HasComa = false,
                    HasBrokenLeg = false,
                    HasArterialBlood = false,
                    HasClinicalDeathWithArterialBlood = false,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-04",
                    ScenarioCount = 2,
                    HasClinicalDeathExam = false,
                    HasComa = false,
                    HasBrokenLeg = false,
                    HasArterialBlood = false,
                    HasClinicalDeathWithArterialBlood = false,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-05",
                    ScenarioCount = 3,
                    HasClinicalDeathExam = true,
                    HasComa = true,
                    HasBrokenLeg = false,
                    HasArterialBlood = false,
                    HasClinicalDeathWithArterialBlood = false,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-06",
                    ScenarioCount = 3,
                    HasClinicalDeathExam = true,
                    HasComa = true,
                    HasBrokenLeg = false,
                    HasArterialBlood = false,
                    HasClinicalDeathWithArterialBlood = false,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-07",
                    ScenarioCount = 6,
                    HasClinicalDeathExam = true,
                    HasComa = true,
                    HasBrokenLeg = true,
                    HasArterialBlood = true,
                    HasClinicalDeathWithArterialBlood = true,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-08",
                    ScenarioCount = 6,
                    HasClinicalDeathExam = true,
                    HasComa = true,
                    HasBrokenLeg = true,
                    HasArterialBlood = true,
                    HasClinicalDeathWithArterialBlood = true,
                    HasVentilationFreeReanimation = false,
                    HasVentilationFreeReanimationExam = false,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-09",
                    ScenarioCount = 9,
                    HasClinicalDeathExam = true,
                    HasComa = true,
                    HasBrokenLeg = true,
                    HasArterialBlood = true,
                    HasClinicalDeathWithArterialBlood = true,
                    HasVentilationFreeReanimation = true,
                    HasVentilationFreeReanimationExam = true,
                },
                new VersionConfiguration()
                {
                    VersionName = "Гриша-10",
                    ScenarioCount = 9,
                    HasClinicalDeathExam = true,
                    HasComa = true,
                    HasBrokenLeg = true,
                    HasArterialBlood = true,
                    HasClinicalDeathWithArterialBlood = true,
                    HasVentilationFreeReanimation = true,
                    HasVentilationFreeReanimationExam = true,
                },
            };
        }

        /// <summary>
        /// Overwrites the file with indented JSON of this object. It relies on the Configs
        /// directory already existing, which accessing Default ensures.
        /// </summary>
        public void Save()
        {
            File.WriteAllText(ConfigName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
