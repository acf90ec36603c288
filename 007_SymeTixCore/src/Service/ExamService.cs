/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace SymeTix.Core.Service
{
    public class ExamService
    {

        public ExamService()
        {
        }
    }
}
