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
        private int counter;
        private int sum;

        public BatteryChargeService(IDummyDataProvider dataProvider)
        {
            dataProvider.BatteryСhargeReceived += DataProviderOnBatteryСhargeReceived;
        }

        /// <summary>
        /// BatteryCharge is the integer mean of every reading since start, not the latest one. For
        /// readings of 80 and 61 the sum is 141, and 141 / 2 gives 70. A null reading counts as 0.
        /// </summary>
        private void DataProviderOnBatteryСhargeReceived(BatteryState batteryState)
        {
            counter++;
            sum += batteryState.BatteryCharge ?? 0;
            IsCharging = batteryState.IsCharging;

            BatteryCharge = sum / counter;

            BatteryStateUpdateEvent?.Invoke(new BatteryState(BatteryCharge, IsCharging));

            // Low charge is signalled once when the mean drops to the threshold or below. It is
            // signalled again only after the mean has risen above the threshold.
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
