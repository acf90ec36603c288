/*
 * Sends pressure set-points to the dummy's pump and keeps the pressure the provider reports back.
 * SetPressure only queues a command, and CurrentPressure changes only when a reading arrives.
 * TurnOn and TurnOff send nothing to the device; they set IsOn and raise events for listeners such
 * as ExcursionService.
 */
using System;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;

namespace Lanlaria.Medicine.Core.Services
{
    /// <summary>
    /// Работа с помпой устройства
    /// </summary>
    public class PumpController : IPumpController, ISwitcherController, IDisposable
    {
        private readonly IDummyDataProvider dataProvider;
        public int CurrentPressure { get; set; }
        public bool IsOn { get;  set; }

        /// <summary>
        /// Сообщает о выключении
        /// </summary>
        public event Action TurnedOff;

        /// <summary>
        /// Сообщает о включении
        /// </summary>
        public event Action TurnedOn;

        public PumpController(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;

            this.dataProvider.PumpPressureReceived += DataProviderOnPumpPressureReceived;
        }

        /// <summary>
        /// Установить давление
        /// </summary>
        /// <param name="pressure"></param>
        public void SetPressure(int pressure)
        {
            dataProvider.AddCommand(CommandCreator.CreateRecieverCommand(pressure));
        }

        public void TurnOff()
        {
            // The flag is set before the event is raised, so handlers see the new state. The
            // events fire on every call, even when the state did not change.
            IsOn = false;
            TurnedOff?.Invoke();
        }

        public void TurnOn()
        {
            IsOn = true;
            TurnedOn?.Invoke();
        }
        

        public void Dispose()
        {
            // Detaches the pressure handler, so the provider no longer updates CurrentPressure on
            // this instance.
            dataProvider.PumpPressureReceived -= DataProviderOnPumpPressureReceived;
        }

        private void DataProviderOnPumpPressureReceived(int pressure)
        {
            CurrentPressure = pressure;
        }
    }
}
