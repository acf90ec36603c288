/*
 * Drives the dummy's chest-excursion and receiver-pressure commands from two inputs: a breathing
 * on/off switch and a breathing rate. The rate is kept even while breathing is off, and
 * Breath(true) builds the excursion from it. The service also listens to the pump controller and
 * sends the current excursion again whenever the pump reports it turned off while breathing is on.
 */
using System;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Breath;


namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    /// <summary>
    /// Управление грудной клеткой
    /// </summary>
    public class ExcursionService : IExcursionService, IDisposable
    {
        private readonly IDummyDataProvider dataProvider;
        private readonly IPumpController pumpController;

        private int currentBreathingRate;

        public bool IsBreath { get; set; }

        private readonly Excursion emptyExcursion;

        public Excursion CurrentExcursion { get; set; }

        public ExcursionService(IDummyDataProvider dataProvider, IPumpController pumpController)
        {
            this.dataProvider = dataProvider;
            this.pumpController = pumpController;

            pumpController.TurnedOff += PumpControllerOnTurnedOff;

            currentBreathingRate = DummyConfiguration.Default.DefaultBreathingRate;
            CurrentExcursion = new Excursion(currentBreathingRate);
            emptyExcursion = new Excursion(0);
        }

        /// <summary>
        /// Дыхание
        /// </summary>
        /// <param name="isBreath"></param>
        public void Breath(bool isBreath)
        {
            IsBreath = isBreath;

            // Turning on queues the configured receiver pressure and an excursion at the stored
            // rate, and turning off queues pressure 0 and the rate-0 excursion. In both cases the
            // pressure command is queued before the excursion command.
            if (IsBreath)
            {
                CurrentExcursion = new Excursion(currentBreathingRate);
                dataProvider.AddCommand(CommandCreator.CreateRecieverCommand(DummyConfiguration.Default.DefaultResieverPressure));
            }
            else
            {
                CurrentExcursion = emptyExcursion;
                dataProvider.AddCommand(CommandCreator.CreateRecieverCommand(0));
            }

            dataProvider.AddCommand(CommandCreator.CreateExcursionCommand(CurrentExcursion));
        }

        /// <summary>
        /// Установка дыхательного ритма
        /// </summary>
        /// <param name="rate"></param>
        public void SetBreathingRate(int rate)
        {
            // A repeated rate changes nothing. A new rate rebuilds CurrentExcursion even while
            // breathing is off, but commands go out only while breathing, with the excursion
            // queued before the pressure.
            if (currentBreathingRate != rate)
            {
                currentBreathingRate = rate;


                CurrentExcursion = new Excursion(currentBreathingRate);

                if (IsBreath)
                {
                    dataProvider.AddCommand(CommandCreator.CreateExcursionCommand(CurrentExcursion));
                    dataProvider.AddCommand(CommandCreator.CreateRecieverCommand(DummyConfiguration.Default.DefaultResieverPressure));
                }
            }
        }

        public void Dispose()
        {
            // The service disposes the pump controller it was given, so that controller must not
            // be used after this.
            pumpController?.Dispose();
        }

        private void PumpControllerOnTurnedOff()
        {
            if (IsBreath)
            {
                dataProvider.AddCommand(CommandCreator.CreateExcursionCommand(CurrentExcursion));
            }
        }



    }
}
