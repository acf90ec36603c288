/*
 * Carries a nullable battery charge and a charging flag; the constructor sets both and they stay
 * writable afterwards.
 */
namespace Lanlaria.Medicine.Domain.Dummy.BatteryCharge
{
    public class BatteryState
    {
        public int? BatteryCharge { get; set; }
        public bool IsCharging { get; set; }

        public BatteryState(int? batteryCharge, bool isCharging)
        {
            BatteryCharge = batteryCharge;
            IsCharging = isCharging;
        }
    }
}
