/*
 * Lists the kinds of session a student can run; Session stores one of them.
 */
namespace RobotPatient.Common.Enums
{
	public enum ESessionType
	{
		Exam,
		PreExam,
		Training
	}
}
