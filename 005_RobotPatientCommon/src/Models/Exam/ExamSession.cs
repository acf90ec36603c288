/*
 * Stores one exam run on a scenario: its date, whether the patient survived, its rating, the
 * students who took part through the StudentExamSession join, and its logged actions.
 */
using System;
using System.Collections.Generic;

namespace RobotPatient.Common.Models.Exam
{
    public class ExamSession
    {
        public int Id { get; set; }
        public virtual ICollection<StudentExamSession> StudentExamSessions { get; set; }
        public int ScenarioId { get; set; }
        public DateTime Date { get; set; }
        public bool PatientIsAlive { get; set; }
        public int Rating { get; set; }

        public virtual ICollection<ExamAction> ExamActions { get; set; }
    }
}
