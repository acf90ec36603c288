/*
 * Passes each illumination sample from the dummy data provider to a Pupil and queues a pupil
 * command whenever the Pupil reports a new state. The first sample with both sides nonzero builds
 * the Pupil from the right and left readings and subscribes to its position-changed event, and
 * every sample with light on both sides then goes to CheckEyePosition. Manual mode drops samples,
 * and Close, Open and SetPathology do nothing until the Pupil exists.
 */
using System;
using Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Services.DummyServices.PupilServices
{
    public class PupilService : IPupilService
    {
        private readonly IDummyDataProvider dataProvider;
        /// <summary>
        /// Null until the first usable sample, so every public method checks it before use.
        /// </summary>
        private Pupil pupils;
        private bool isManualMode;
        /// <summary>
        /// Last state sent as a command, compared with != to skip repeats.
        /// </summary>
        private PupilState lastPupilState;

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
        /// Ignored until the Pupil exists; any other enum value throws.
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
        /// Unsubscribes from both events and leaves the Pupil as it is.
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
            if (isManualMode)
                return;

            // A zero on either side drops the sample, so the Pupil is not built from a dark
            // reading.
            if (illumination.Left == 0 || illumination.Rigth == 0)
                return;

            if (pupils == null)
            {
                // The constructor takes the right reading first, then the left.
                pupils = new Pupil(illumination.Rigth, illumination.Left);
                pupils.PupilPositionChanged += PupilsOnPupilPositionChanged;
            }

            // Also runs on the creating sample, so the first usable sample can already raise the
            // event.
            pupils.CheckEyePosition(illumination.Rigth, illumination.Left);
        }

        /// <summary>
        /// The first state and each change queue a command; the state is stored before the command
        /// is added.
        /// </summary>
        private void PupilsOnPupilPositionChanged(PupilState pupilState)
        {
            void SetCommand()
            {
                lastPupilState = pupilState;
                dataProvider.AddCommand(DataProviders.Commands.CommandCreator.CreatePupilCommand(pupilState));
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
