/*
 * Caches the latest dummy state reported by the data provider and raises it again to its own
 * subscribers. CurrentDummyState stays null until the first report arrives.
 */
using System;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class DummyStateService : IDummyStateService
    {
        public event Action<DummyState> DummyStateChanged;
        public DummyState CurrentDummyState { get; set; }

        public DummyStateService(IDummyDataProvider dataProvider)
        {
            dataProvider.DummyStateChanged += DataProviderOnDummyStateChanged;
        }

        private void DataProviderOnDummyStateChanged(DummyState dummyState)
        {
            // The cache is set before the event fires, so handlers that read CurrentDummyState see
            // the new value.
            CurrentDummyState = dummyState;
            DummyStateChanged?.Invoke(CurrentDummyState);
        }
    }
}
