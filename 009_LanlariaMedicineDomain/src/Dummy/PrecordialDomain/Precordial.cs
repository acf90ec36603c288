/*
 * Holds precordial settings: a frequency set by the constructor, enum types for heartbeat, region
 * view and upper impulse localization, force and area, and three region flags. The flags start
 * true and the three upper impulse types start at Normal.
 */
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums;

namespace Lanlaria.Medicine.Domain.Dummy.PrecordialDomain
{
    public class Precordial
    {
        public Precordial(int frequency)
        {
            Frequency = frequency;
        }

        public int Frequency { get; set; }
        public HeartbeatType HeartbeatType { get; set; }
        public ViewHeartRegionType HeartRegionType { get; set; }
        public bool AscendingAorta { get; set; } = true;
        public bool PulmonaryTrunkRegion { get; set; } = true;
        public bool AbdominalAorta { get; set; } = true;
        public LocalizationUpperImpulseType LocalizationUpperImpulseType { get; set; } = LocalizationUpperImpulseType.Normal;
        public ForceUpperImpulseType ForceUpperImpulseType { get; set; } = ForceUpperImpulseType.Normal;
        public AreaUpperImpulseType AreaUpperImpulseType { get; set; } = AreaUpperImpulseType.Normal;
    }
}
