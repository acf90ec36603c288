/*
 * Describes one session of any ESessionType for a single student: when it ran, its scenario name,
 * whether the patient survived, its checklist state and its logged action messages.
 */
using RobotPatient.Common.Enums;
using RobotPatient.Common.Models.PreExam;
using System;
using System.Collections.Generic;

namespace RobotPatient.Common.Models.Sessions
{
    public class Session
    {
        public int Id { get; set; }
        public int StudentId { get; set; }
        public ICollection<CheckListElement> ChecklistItems { get; set; }
        public DateTime SessionTime { get; set; }
        public ESessionType SessionType { get; set; }
        public bool PatientIsALive { get; set; }
        public string ScenarioName { get; set; }

        public ICollection<SessionActions> SessionActions { get; set; }
    }

    /// <summary>
    /// One logged message that belongs to a Session through SessionId.
    /// </summary>
    public class SessionActions
    {
        public int Id { get; set; }
        public int SessionId { get; set; }
        public string ActionMessage { get; set; }

        /// <summary>
        /// Returns the bare message, so a list of actions displays its text directly.
        /// </summary>
        public override string ToString()
        {
            return ActionMessage;
        }
    }
}
