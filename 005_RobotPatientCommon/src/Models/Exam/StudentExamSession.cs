/*
 * Join entity that pairs a student with an exam session through both keys and navigation
 * properties.
 */
namespace RobotPatient.Common.Models.Exam
{
    public class StudentExamSession
    {
        public int StudentId { get; set; }
        public Student Student { get; set; }
        public int ExamSessionId { get; set; }
        public ExamSession ExamSession { get; set; }
    }
}
