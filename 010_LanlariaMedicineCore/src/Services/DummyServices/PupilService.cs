/*
 * Turns illumination samples from the dummy data provider into pupil commands, handling at most
 * one sample per 600 ms window. The first usable sample, with both sides nonzero, builds a Pupil
 * from the right and left readings and subscribes to its position-changed event; every later
 * handled sample goes to CheckEyePosition. When the Pupil raises a state that differs (by !=) from
 * the last one sent, a two-byte pupil command is queued on the provider. Manual mode stops sample
 * handling, and Close, Open and SetPathology do nothing until the Pupil exists.
 */
using System;
using Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class PupilService : IPupilService
    {
        private readonly IDummyDataProvider dataProvider;
        /// <summary>
        /// Built lazily from the first usable sample and null until then, which is why every public
        /// method null-checks it.
        /// </summary>
        private Pupil pupils;
        private bool isManualMode;
        /// <summary>
        /// Last state queued as a command; null until the first send.
        /// </summary>
        private PupilState lastPupilState;
        /// <summary>
        /// Start of the current throttle window, set at construction and moved on each sample that
        /// opens a new window.
        /// </summary>
        private DateTime lastTime = DateTime.Now;

        public PupilService(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
            this.dataProvider.IlluminationReceived += DataProviderOnIlluminationReceived;
        }

        public void Close()
        {
            pupils?.Close();
        }

        public void Open()
        {
            pupils?.Open();
        }

        public void SetManualMode()
        {
            isManualMode = true;
        }

        public void ResetManualMode()
        {
            isManualMode = false;
        }

        /// <summary>
        /// Ignored until the Pupil exists; any other enum value, for example Unfriendly, throws.
        /// </summary>
        public void SetPathology(PupilPathologyType pupilPathology)
        {
            if (pupils == null)
                return;

            switch (pupilPathology)
            {
                case PupilPathologyType.Health:
                    pupils.Pathology = new HealthPupil();
                    break;
                case PupilPathologyType.DamageOculomotorNerve:
                    pupils.Pathology = new OculomotorNerveInjuryPatology();
                    break;
                case PupilPathologyType.DamageOculomotorNerveAndIris:
                    pupils.Pathology = new OculomotorNerveInjuryPatology(true);
                    break;
                case PupilPathologyType.DamageOptiNerve:
                    pupils.Pathology = new OptiNerveDamagePathology();
                    break;
                case PupilPathologyType.DamageOptiNerveAndOculomotorNerve:
                    pupils.Pathology = new OptiNerveDamagePathology(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pupilPathology), pupilPathology, null);
            }
        }

        /// <summary>
        /// Only unsubscribes from both events; the Pupil itself is not closed.
        /// </summary>
        public void Dispose()
        {
            if (pupils != null)
            {
                pupils.PupilPositionChanged -= PupilsOnPupilPositionChanged;
            }

            dataProvider.IlluminationReceived -= DataProviderOnIlluminationReceived;
        }

        private void DataProviderOnIlluminationReceived(Illumination illumination)
        {
            // With samples every 200 ms after construction, those at 200, 400 and 600 ms fail the
            // strict > test and the one at 800 ms passes and moves lastTime, so about one sample
            // in four is handled. The window moves before the manual and zero checks, so a dropped
            // sample still uses it up.
            if ((DateTime.Now - lastTime).TotalMilliseconds > 600)
            {
                lastTime = DateTime.Now;
                if (isManualMode)
                    return;
                // A zero on either side drops the sample, so the Pupil is never built from a dark
                // reading.
                if (illumination.Left == 0 || illumination.Rigth == 0)
                    return;

                if (pupils == null)
                {
                    // The constructor takes the right reading first, then the left.
                    pupils = new Pupil(illumination.Rigth, illumination.Left);
                    pupils.PupilPositionChanged += PupilsOnPupilPositionChanged;
                }

                // Also runs on the sample that created the Pupil, so the first usable sample can
                // already raise the event.
                pupils.CheckEyePosition(illumination.Rigth, illumination.Left);
            }
        }

        /// <summary>
        /// Queues a command for the first state and after that only when the state changes; the
        /// local function stores the state before queuing it.
        /// </summary>
        private void PupilsOnPupilPositionChanged(PupilState pupilState)
        {
            void SetCommand()
            {
                lastPupilState = pupilState;
                dataProvider.AddCommand(DataProviders.Commands.CommandCreator.CreatePupilCommand2Byte(pupilState));
            }

            if (lastPupilState == null)
            {
                SetCommand();
                return;
            }

            if (lastPupilState != pupilState)
            {
                SetCommand();
            }
        }
    }
}
