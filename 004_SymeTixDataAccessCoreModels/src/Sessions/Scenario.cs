/*
 * Describes one scenario by name, id, mode, type and several counts, plus an array of model states
 * used as indicators.
 */
namespace SymeTix.DataAccessCore.Models.Sessions
{
    public class Scenario
    {
        public string Name { get; set; }
        public int Id { get; set; }
        public EScenarioMode ScenarioMode { get; set; }
        public ScenarioType Type { get; set; }
        public Control.ModelState[] Indicators { get; set; }
        public int CompressionsCount { get; set; }
        public int IvlCount {get; set; }
        public int TimeInSeconds { get; set; }
        public int Cycles { get; set; }
        /// <summary>
        /// Returns Name, so the scenario shows by name wherever it is turned into text; gives null
        /// if Name was never set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
