/*
 * Records one CPR practice run by a student, with its start and stop times and its compression and
 * ventilation totals.
 */
using System;

namespace RobotPatient.Common.Models.CPR
{
    public class CprSession
    {
        public int Id { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime StopTime { get; set; }
        public int StudentId {get; set;}
        public int CompressionCount { get; set; }
        public int VentilationCount { get; set; }
    }
}
