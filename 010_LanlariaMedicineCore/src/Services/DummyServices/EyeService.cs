/*
 * Animates the dummy's eyes. A background loop makes open eyes blink every 3 to 3.5 seconds in
 * automatic mode, while manual mode stops the blinking and lets Open and Close act. Every position
 * change reported by the Eyes model comes back through EyesOnManipulated, which queues an eye
 * command with the left and right values. When a pupil service was given, that handler also puts
 * the pupils into manual mode on close and back into automatic mode shortly after opening. Dispose
 * detaches the handler and stops the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy.Eye;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class EyeService : IEyeService, IDisposable
    {
        private readonly IDummyDataProvider dataProvider;
        private readonly IPupilServiceFullControl pupilService;

        private readonly Eyes eyes;
        private readonly Random random = new Random();
        private readonly CancellationTokenSource cancellationToken;

        private bool isManualMode;
        private int lastLeftEyePosition;
        private int lastRightEyePosition;

        public EyeService(IDummyDataProvider dataProvider, IPupilServiceFullControl pupilService = null)
        {
            this.dataProvider = dataProvider;
            this.pupilService = pupilService;
            cancellationToken = new CancellationTokenSource();

            eyes = new Eyes
            {
                CurrentPosition = EyePosition.OpenEye
            };

            eyes.Manipulated += EyesOnManipulated;

            // The token passed to StartNew only stops a loop that has not started yet. A running
            // loop ends when it next checks IsCancellationRequested, after its current delay.
            Task.Factory.StartNew(() =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (isManualMode)
                    {
                        // In manual mode the loop only polls every 300 ms, so blinking resumes
                        // within about 300 ms plus one blink interval after manual mode ends.
                        Task.Delay(300).Wait();
                    }
                    else
                    {
                        // При обычном состоянии
                        if (eyes.CurrentPosition == EyePosition.OpenEye)
                        { 
                        eyes.Blink();
                        }

                        // Random.Next excludes its upper bound, so the wait is 3000 to 3499 ms.
                        Task.Delay(random.Next(3000, 3500)).Wait();
                    }
                }
            }, cancellationToken.Token);
        }

        /// <summary>
        /// Закрыть глаза
        /// </summary>
        public void Close()
        {
            // Outside manual mode, Close and Open do nothing.
            if (isManualMode)
            {
                eyes.Close();
            }
        }

        /// <summary>
        /// Откыть глаза
        /// </summary>
        public void Open()
        {
            if (isManualMode)
            {
                eyes.Open();
            }
        }


        /// <summary>
        /// Установить ручной режим, в котором можно манипулировать глазами
        /// </summary>
        public void SetManualMode()
        {
            isManualMode = true;
        }

        /// <summary>
        /// Сбросить ручной режим, в котором можно манипулировать глазами
        /// </summary>
        public void ResetManualMode()
        {
            // Open is called while isManualMode is still true; clearing the flag first would turn
            // Open into a no-op and leave the eyes closed.
            if (eyes.CurrentPosition == EyePosition.CloseEye)
            {
                Open();
            }

            isManualMode = false;
        }

        public void Dispose()
        {
            eyes.Manipulated -= EyesOnManipulated;
            cancellationToken.Cancel();
        }

        private void EyesOnManipulated(int left, int right, EyePosition eyePosition)
        {
            // A stored value of 0 means nothing has been written yet, so the first report is
            // always sent. After that, only reports whose left or right value differs from the
            // last one sent produce a command.
            if (lastLeftEyePosition == 0 || lastRightEyePosition == 0)
            {
                WriteBytes();
                return;
            }

            if (lastLeftEyePosition != left || lastRightEyePosition != right)
            {
                WriteBytes();
            }

            void WriteBytes()
            {
                lastLeftEyePosition = left;
                lastRightEyePosition = right;

                if (pupilService != null)
                {
                    switch (eyePosition)
                    {
                        case EyePosition.Blink:
                            break;
                        case EyePosition.OpenEye:
                            break;
                        case EyePosition.CloseEye:
                            pupilService.SetManualMode();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(eyePosition), eyePosition, null);
                    }
                }

                dataProvider.AddCommand(CommandCreator.CreateEyeCommand(left, right));

                // The pupils return to automatic mode 600 ms after the eyes open, if they are
                // still open.
                if(eyePosition == EyePosition.OpenEye)
                {
                    Task.Run(() =>
                    {
                        Task.Delay(600).Wait();
                        if (eyes.CurrentPosition == EyePosition.OpenEye)
                            pupilService?.ResetManualMode();
                    });
                }
            }
        }
    }
}
