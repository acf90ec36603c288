/*
 * Named pathology with its list of dots. ToString returns Name, which may be null.
 * AuscultationModel.SetDotId walks the Dots of the selected pathology.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;

namespace Lanlaria.Medicine.Common.Models.Auscultation
{
    public class Pathology
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public AuscultationType PathologyType { get; set; }
        public List<Dot> Dots { get; set; }

        public override string ToString()
        {
            return Name;
        }

    }
}
