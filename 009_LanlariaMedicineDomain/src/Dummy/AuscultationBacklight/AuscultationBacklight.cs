/*
 * Holds the selected auscultation type, which starts at the internal region until a caller sets
 * another.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;

namespace Lanlaria.Medicine.Domain.Dummy.AuscultationBacklight
{
    public class AuscultationBacklight
    {
        public AuscultationType AuscultationType { get; set; } = AuscultationType.InternalRegion;
    }
}
