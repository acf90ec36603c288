/*
 * Names the two kinds of scenario run.
 */
namespace SymeTix.DataAccessCore.Models.Sessions
{
    public enum ScenarioType
    {
        Test,
        Exam
    }
}
