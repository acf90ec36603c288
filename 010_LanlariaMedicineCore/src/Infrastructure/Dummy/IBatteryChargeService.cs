/*
 * Exposes a nullable battery charge level and a charging flag, with a low-charge event and an
 * event carrying each battery state.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy.BatteryCharge;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IBatteryChargeService
    {
        int? BatteryCharge { get; set; }

        bool IsCharging { get; set; }

        event Action BattaryOnLowCharge;

        event Action<BatteryState> BatteryStateUpdateEvent;
    }
}
