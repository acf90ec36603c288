/*
 * Pairs a student with a training session, keyed by an exam session's Id and its navigation
 * property.
 */
namespace RobotPatient.Common.Models.Training
{
	public class StudentTrainingSession
	{
		public int StudentId { get; set; }

		public Student Student { get; set; }

		public int ExamSessionId { get; set; }

		public Exam.ExamSession ExamSession { get; set; }
	}
}
