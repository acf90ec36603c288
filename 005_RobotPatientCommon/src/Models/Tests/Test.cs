/*
 * Summarizes one test taken by a student: when it ran, which test it was, and the counts of
 * questions, wrong answers and correct answers.
 */
using System;

namespace RobotPatient.Common.Models.Tests
{
    public class Test
    {
        public int Id { get; set; }
        public int StudentId { get; set; }
        public DateTime DateTime { get; set; }
        public string TestName { get; set; }
        public int QuestionCounts { get; set; }
        public int WrongAnswersCounts { get; set; }
        public int TrueAnswersCounts { get; set; }
    }
}
