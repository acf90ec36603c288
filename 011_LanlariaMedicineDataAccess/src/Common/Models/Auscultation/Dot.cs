/*
 * Auscultation point. AuscultationModel.SetDotId matches DummyId entries by Label and rewrites
 * ManipulationType to flag the chosen dot.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;

namespace Lanlaria.Medicine.Common.Models.Auscultation
{
    public class Dot
    {
        public string Name { get; set; }
        public List<DummyDot> DummyId { get; set; }
        public int DotId { get; set; }
        public ManipulationType ManipulationType { get; set; }
        public AuscultationType AuscultationType { get; set; }
        public AuscultationSound Sound { get; set; }
    }
}
