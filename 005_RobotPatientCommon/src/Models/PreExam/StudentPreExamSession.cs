/*
 * Join entity that links a student to a pre-exam session through keys and navigation properties.
 */
namespace RobotPatient.Common.Models.PreExam
{
    public class StudentPreExamSession
    {
        public int StudentId { get; set; }
        public Student Student { get; set; }
        public int PreExamSessionId { get; set; }
        public PreExamSession PreExamSession { get; set; }
    }
}
