using System;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy.BatteryCharge;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class BatteryChargeService : IBatteryChargeService
    {
        public int? BatteryCharge { get; set; }

        public bool IsCharging { get; set; }

        public event Action BattaryOnLowCharge;
        public event Action<BatteryState> BatteryStateUpdateEvent;

        private bool isInvoked;

        public BatteryChargeService(IDummyDataProvider dataProvider)
        {
            dataProvider.BatteryСhargeReceived += DataProviderOnBatteryСhargeReceived;
        }

        /// <summary>
        /// BatteryCharge is the latest reading. A null reading counts as 0.
        /// </summary>
        private void DataProviderOnBatteryСhargeReceived(BatteryState batteryState)
        {
            IsCharging = batteryState.IsCharging;

            BatteryCharge = batteryState.BatteryCharge ?? 0;

            BatteryStateUpdateEvent?.Invoke(new BatteryState(BatteryCharge, IsCharging));

            // Low charge is signalled once when the charge drops to the threshold or below. It is
            // signalled again only after the charge has risen above the threshold.
            if (!isInvoked && BatteryCharge <= DummyConfiguration.Default.BatteryPredicate)
            {
                BattaryOnLowCharge?.Invoke();
                isInvoked = true;
            }

            if (isInvoked && BatteryCharge > DummyConfiguration.Default.BatteryPredicate)
            {
                isInvoked = false;
            }
        }
    }
}
