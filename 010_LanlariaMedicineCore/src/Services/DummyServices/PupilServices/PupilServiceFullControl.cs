/*
 * Moves the simulated pupils from illumination ratios against a reference level taken from the
 * first sample with light on both sides. Each handled sample is divided by that reference and
 * passed to the delegate chosen by SetPathology; when its out flag is true, the current left and
 * right openings are queued as a pupil command. Open and Close are the steps that move those
 * openings: each changes one side by the ratio's distance from 1 divided by AntiPupilChangeSpeed
 * and clamps the result to 0..1. Manual mode only stops sample handling; the reference can still
 * be captured.
 */
using System;
using System.Diagnostics;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Services.DummyServices.PupilServices
{
    public class PupilServiceFullControl : IPupilServiceFullControl
    {
        private bool manualMod;
        /// <summary>
        /// Null until captured and never reset afterwards.
        /// </summary>
        private Illumination normIllumination;
        public float minDeviation { get; }
        /// <summary>
        /// Openings sent in pupil commands; they start at 0.5 and stay within 0..1.
        /// </summary>
        private float currentLeft;
        private float currentRight;
        private PatologyWorkDel patologyWork;
        private readonly IDummyDataProvider dataProvider;
        private readonly Stopwatch sw;
        private readonly object locker;
        private readonly EyeConfiguration conf;
        /// <summary>
        /// Replaced only by handled samples, so small changes add up: with MinDeviation 10 and a
        /// steady rise of 4 per sample, the third sample is 12 away and is handled.
        /// </summary>
        private Illumination lastIllumination;

        public PupilServiceFullControl(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
            conf = EyeConfiguration.GetInstance();
            // MinDeviation is read as a percent of the reference level here, as the handlers
            // compare ratios with 1.
            minDeviation = conf.MinDeviation / 100f;
            currentLeft = currentRight = 0.5f;
            lastIllumination = new Illumination();
            sw = new Stopwatch();
            locker = new object();
            // Runs before the subscription, so patologyWork is set before the first sample can
            // arrive.
            SetPathology(PupilPathologyType.Health);
            this.dataProvider.IlluminationReceived += DataProviderOnIlluminationReceived;
        }

        /// <summary>
        /// The first sample with light on both sides becomes the reference level, even in manual
        /// mode; until then samples are dropped. Later samples are handled as ratios to it, for
        /// example 150 over a reference of 100 gives 1.5.
        /// </summary>
        private void DataProviderOnIlluminationReceived(Illumination illumination)
        {
            Console.WriteLine($"{illumination.Left}  {illumination.Rigth}");

            if (normIllumination == null && illumination.Left != 0 && illumination.Rigth != 0)
            {
                normIllumination = new Illumination()
                {
                    Left = illumination.Left,
                    Rigth = illumination.Rigth,
                };
            }

            if (manualMod == true || normIllumination == null)
                return;

            // A sample is dropped if both eyes changed by less than MinDeviation since the last
            // handled sample; light into one eye alone is handled.
            if (Math.Abs(lastIllumination.Left - illumination.Left) < conf.MinDeviation
                && Math.Abs(lastIllumination.Rigth - illumination.Rigth) < conf.MinDeviation)
                return;

            // The float cast keeps the fraction: 150 / 100 would be 1 in integer division, not
            // 1.5.
            var currLeft = (float)illumination.Left / normIllumination.Left;
            var currRight = (float)illumination.Rigth / normIllumination.Rigth;
            // The delegate sets the out flag to decide whether this sample queues a command.
            patologyWork(currLeft, currRight, out bool sended);
            if (sended == true)
            {
                dataProvider.AddCommand(DataProviders.Commands.CommandCreator.CreatePupilCommand(currentLeft, currentRight));
            }

            lastIllumination = illumination;
            // sw restarts only on handled samples.
            sw.Restart();
        }

        /// <summary>
        /// Example: value 1.5 with AntiPupilChangeSpeed 10 takes 0.05 off, so 0.5 becomes 0.45;
        /// value 0.5 takes off the same amount, because only the distance from 1 counts.
        /// </summary>
        public void Close(bool left, float value)
        {
            if (left == true)
            {
                currentLeft -= Math.Abs(value - 1) / conf.AntiPupilChangeSpeed;
                if (currentLeft < 0)
                    currentLeft = 0;
            }
            else
            {
                currentRight -= Math.Abs(value - 1) / conf.AntiPupilChangeSpeed;
                if (currentRight < 0)
                    currentRight = 0;
            }


        }

        /// <summary>
        /// Adds the same step as Close and clamps at 1.
        /// </summary>
        public void Open(bool left, float value)
        {
            if (left == true)
            {
                currentLeft += Math.Abs(value - 1) / conf.AntiPupilChangeSpeed;
                if (currentLeft > 1.0f)
                    currentLeft = 1.0f;
            }
            else
            {
                currentRight += Math.Abs(value - 1) / conf.AntiPupilChangeSpeed;
                if (currentRight > 1.0f)
                    currentRight = 1.0f;
            }
        }

        /// <summary>
        /// Accepts five values and throws on any other. It also works in manual mode and leaves the
        /// current openings as they are.
        /// </summary>
        public void SetPathology(PupilPathologyType pupilPathology)
        {
            switch (pupilPathology)
            {
                case PupilPathologyType.Health:
                    patologyWork = this.NormWork;
                    break;
                case PupilPathologyType.RightOptiNerveDamage:
                    patologyWork = this.RightOptiNerveDamageWork;
                    break;
                case PupilPathologyType.LeftOptiNerveDamage:
                    patologyWork = this.LeftOptiNerveDamageWork;
                    break;
                case PupilPathologyType.RightOculomotorNerveInjury:
                    patologyWork = this.RightOculomotorNerveInjuryWork;
                    break;
                case PupilPathologyType.LeftOculomotorNerveInjury:
                    patologyWork = this.LeftOculomotorNerveInjuryWork;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pupilPathology), pupilPathology, null);
            }
        }

        public void SetManualMode()
        {
            manualMod = true;
        }


        public void ResetManualMode()
        {
            manualMod = false;
        }

        public void Dispose()
        {
            dataProvider.IlluminationReceived -= DataProviderOnIlluminationReceived;
        }

        /// <summary>
        /// Takes the left and right ratios to the reference; sended reports whether the openings
        /// should be sent.
        /// </summary>
        delegate void PatologyWorkDel(float left, float right, out bool sended);
    }
}
