/*
 * Holds one timestamped sample that belongs to a CPR session through CprSessionId, carrying
 * compression, ventilation and hand values.
 */
using System;

namespace RobotPatient.Common.Models.CPR
{
    public class ManekenData
    {
        public int Id { get; set; }
        public int CprSessionId { get; set; }
        public DateTime DateTime { get; set; }
        public int Compression { get; set; }
        public int Ventilation { get; set; }
        public bool Hand { get; set; }
    }
}
