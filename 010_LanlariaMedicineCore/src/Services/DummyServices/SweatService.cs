/*
 * Keeps the sweat simulation running while on. TurnOn queues a sweat command and starts a
 * background loop that repeats it every SweatCommandTime ms until its token is cancelled. TurnOff
 * cancels under the same lock the loop holds while it checks and sends, so no loop command follows
 * the zero command; it then stops the pump. While IsOn is true, the pump is turned back on
 * whenever it reports that it turned off.
 */
using System.Threading;
using System.Threading.Tasks;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class SweatService : ISweatService
    {
        public bool IsOn { get; set; }

        private readonly IDummyDataProvider dataProvider;
        private readonly IPumpController pumpController;
        private CancellationTokenSource cancellationTokenSource;
        private readonly object syncObject = new object();

        /// <summary>
        /// Integer division: a SweatCommandTime of 2500 gives 25.
        /// </summary>
        private readonly int commandTime = Domain.Configuration.DummyConfiguration.Default.SweatCommandTime / 100;

        public SweatService(IDummyDataProvider dataProvider, IPumpController pumpController)
        {
            this.dataProvider = dataProvider;
            this.pumpController = pumpController;

            this.pumpController.TurnedOff += PumpControllerOnTurnedOff;
        }

        public void TurnOff()
        {
            lock (syncObject)
            {
                cancellationTokenSource?.Cancel();
            }
            IsOn = false;
            dataProvider.AddCommand(CommandCreator.CreateSweatCommand(0));
            pumpController.TurnOff();
        }

        public void TurnOn()
        {
            IsOn = true;

            // Cancelling first makes any earlier loop stop at its next token check, so only the
            // newest loop keeps sending.
            cancellationTokenSource?.Cancel();
            cancellationTokenSource = new CancellationTokenSource();

            dataProvider.AddCommand(CommandCreator.CreateSweatCommand(commandTime));

            var token = cancellationTokenSource.Token;
            // Passing the token means a task cancelled before it starts does not run.
            Task.Factory.StartNew(() => CheckSweatCommand(token), token);
        }

        public void Dispose()
        {
            pumpController.TurnedOff -= PumpControllerOnTurnedOff;
            // Also disposes the pump controller, which was injected, and then cancels and disposes
            // the current token source.
            pumpController?.Dispose();
            cancellationTokenSource?.Cancel();
            cancellationTokenSource?.Dispose();
        }

        /// <summary>
        /// Turns the pump back on only while the service is on.
        /// </summary>
        private void PumpControllerOnTurnedOff()
        {
            if (IsOn == false)
                return;
            pumpController.TurnOn();
        }

        private void CheckSweatCommand(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                if (IsOn)
                {
                    lock (syncObject)
                    {
                        // The check repeats under the lock because TurnOff may have cancelled
                        // between the loop test and here.
                        if (!token.IsCancellationRequested)
                            dataProvider.AddCommand(CommandCreator.CreateSweatCommand(commandTime));
                    }
                    // Waits the full SweatCommandTime, not commandTime, between repeats.
                    Task.Delay(Domain.Configuration.DummyConfiguration.Default.SweatCommandTime).Wait();
                }
            }
        }
    }
}
