/*
 * Stores one pre-exam run, shaped like ExamSession but also holding the checklist elements used in
 * it. Its logged actions reuse the ExamAction type.
 */
using System;
using System.Collections.Generic;
using RobotPatient.Common.Models.Exam;

namespace RobotPatient.Common.Models.PreExam
{
    public class PreExamSession
    {
        public int Id { get; set; }
        public virtual ICollection<StudentPreExamSession> StudentPreExamSessions { get; set; }
        public int ScenarioId { get; set; }
        public DateTime Date { get; set; }
        public bool PatientIsAlive { get; set; }
        public int Rating { get; set; }
        public virtual ICollection<ExamAction> PreExamActions { get; set; }
        public virtual ICollection<CheckListElement> CheckListElements { get; set; }
    }
}
