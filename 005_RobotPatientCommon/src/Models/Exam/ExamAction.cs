/*
 * Records one timestamped message logged during an exam session, linked by ExamSessionId and its
 * navigation property.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace RobotPatient.Common.Models.Exam
{
    public class ExamAction
    {
        public int Id { get; set; }
        public int ExamSessionId { get; set; }
        public virtual ExamSession ExamSession { get; set; }
        public DateTime DateTime { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            var str = new StringBuilder();

            // Only the time of day is printed, on a 24-hour clock, so 2:05:09 PM gives "14:05:09"
            // followed by the message, and the date is dropped.
            str.Append(DateTime.ToString("HH:mm:ss"));
            str.Append(' ');
            str.Append(Message);
            return str.ToString();
        }
    }
}
