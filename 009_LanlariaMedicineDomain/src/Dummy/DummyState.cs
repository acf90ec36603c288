/*
 * Holds arterial pressure, pulse oximeter and head flags plus a list of four ECG dot flags, all
 * starting false.
 */
using System.Collections.Generic;

namespace Lanlaria.Medicine.Domain.Dummy
{
    public class DummyState
    {
        public bool ArterialPressureAttached { get; set; }
        public bool PulsecsimetrAttached { get; set; }
        public bool IsHeadTurnedOver { get; set; }
        public List<bool> EcgDots { get; set; } = new List<bool> { false, false, false, false };
    }
}
