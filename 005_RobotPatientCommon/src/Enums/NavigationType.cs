/*
 * Lists navigation targets for each practice, exam, pre-exam and training mode, with a separate
 * Finish value for CPR practice, training, exam and pre-exam.
 */
namespace RobotPatient.Common.Enums
{
	public enum NavigationType
	{
		None,
		Main,
		HeartAuscultationPractice,
		LungsAuscultationPractice,
		ArterialPressurePractice,
		IntubationPractice,
		InjectionsPractice,
		CprPractice,
		CprPracticeFinish,
		Training,
		TrainingFinish,
		Exam,
		ExamFinish,
		PreExam,
		PreExamFinish,
		Demo
	}
}
