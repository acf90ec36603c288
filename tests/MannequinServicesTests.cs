using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.Services;
using Lanlaria.Medicine.Core.Services.DummyServices;
using Lanlaria.Medicine.Domain.Dummy;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pulse.Enums;
using Xunit;

namespace RobotPatient.Tests
{
    /// <summary>
    /// The services of the mannequin, as the program's start creates them, against a TCP mannequin.
    /// </summary>
    [Collection(WorkingDirectoryCollection.Name)]
    public class MannequinServicesTests
    {
        [Fact]
        public void StateAndBatteryReportWhatTheMannequinSendsAndWarnOfLowCharge()
        {
            using (var program = new StartedProgram())
            {
                var state = program.Get<IDummyStateService>();
                var battery = program.Get<IBatteryChargeService>();
                var reports = new ConcurrentQueue<string>();
                state.DummyStateChanged += s => reports.Enqueue($"state {s.IsHeadTurnedOver} {s.ArterialPressureAttached}");
                battery.BatteryStateUpdateEvent += b => reports.Enqueue($"battery {b.BatteryCharge} {b.IsCharging}");
                battery.BattaryOnLowCharge += () => reports.Enqueue("low");

                // The head turned over and the cuff on; 50 and charging.
                program.Mannequin.Send(9, 0x21, 17, 178);
                Assert.True(Wait.Until(() => reports.Count == 2));
                Assert.True(state.CurrentDummyState.ArterialPressureAttached);
                Assert.Equal(50, battery.BatteryCharge);

                // The charge is the latest reading; the alarm comes at 25 or below, and again only
                // once the charge has risen above it.
                foreach (var charge in new byte[] { 30, 20, 10, 200, 0 })
                {
                    program.Mannequin.Send(17, charge);
                }
                var expected = new[] { "state True True", "battery 50 True", "battery 30 False", "battery 20 False", "low",
                    "battery 10 False", "battery 72 True", "battery 0 False", "low" };
                Assert.True(Wait.Until(() => reports.Count == expected.Length));
                Assert.Equal(expected, reports);
            }
        }

        [Fact]
        public void CyanosisBreathingAndSweatReachTheMannequin()
        {
            using (var program = new StartedProgram())
            {
                var cyanosis = program.Get<ICyanosisService>();
                Sends(program, () => cyanosis.SetCyanosis(CyanosisType.Normal), Command(4, 125));
                Sends(program, cyanosis.ResetCyanosis, Command(4, 0));

                // Breathing: the receiver's pressure and the four phases of the rate (11, 7, 15 and 5
                // at 16). A rate set while not breathing waits for the next breath.
                var excursion = program.Get<IExcursionService>();
                excursion.SetBreathingRate(32);
                Sends(program, () => excursion.Breath(true), Command(8, 190), Command(7, 5, 3, 7, 2));
                Sends(program, () => excursion.SetBreathingRate(16), Command(7, 11, 7, 15, 5), Command(8, 190));

                // Sweat is sent again while it is on. Turning it off turns the pump off, which sends
                // the breathing again.
                var sweat = program.Get<ISweatService>();
                Sends(program, sweat.TurnOn, Command(1, 5), Command(1, 5));
                Sends(program, sweat.TurnOff, Command(1, 0), Command(7, 11, 7, 15, 5));
                var from = program.Mannequin.Frames().Count;
                Thread.Sleep(1000);
                Assert.DoesNotContain(Command(1, 5), Received(program, from));

                Sends(program, () => excursion.Breath(false), Command(8, 0), Command(7, 0, 0, 0, 0));

                // A sweat service disposed while on sends it no more.
                var disposed = new SweatService(program.Get<IDummyDataProvider>(), new PumpController(program.Get<IDummyDataProvider>()));
                Sends(program, disposed.TurnOn, Command(1, 5), Command(1, 5));
                disposed.Dispose();
                Thread.Sleep(1000);
                from = program.Mannequin.Frames().Count;
                Thread.Sleep(3000);
                Assert.DoesNotContain(Command(1, 5), Received(program, from));
            }
        }

        [Fact]
        public void PulseSettingsReachTheMannequin()
        {
            using (var program = new StartedProgram())
            {
                // The rhythm, the frequency, the motors in bits 0-5 with the form in bits 6-7, then
                // the filling: the sides of the hands and legs in bits 2-5, or 0xFF when it is off.
                Sends(program, null, Command(14, 0, 80, 0x3F, 0));
                var pulse = program.Get<IPulseService>();
                Sends(program, () => pulse.SetFrequency(0), Command(14, 0, 1, 0x3F, 0));
                Sends(program, () => pulse.SetForm(FormType.Hardness), Command(14, 0, 1, 0xBF, 0));
                Sends(program, () => pulse.SetHandsSymmetry(SymmertyHandsType.Right), Command(14, 0, 1, 0xBF, 0x04));
                Sends(program, () => pulse.SetLegsSymmetry(SymmertyLegsType.Left), Command(14, 0, 1, 0xBF, 0x14));
                Sends(program, () => pulse.SetFilling(false), Command(14, 0, 1, 0xBF, 0xFF));
                Sends(program, () => pulse.SetRhythmMode(false), "0E-0[A-E]-01-BF-FF");
                Sends(program, () => pulse.SetRhythmMode(true), Command(14, 0, 1, 0xBF, 0xFF));

                var scenario = new Pulse(100) { FormType = FormType.Slow, SymmertyLegsType = SymmertyLegsType.Right };
                Sends(program, () => pulse.SetScenario(scenario), Command(14, 0, 100, 0xFF, 0x20));
                Assert.Same(scenario, pulse.GetCurrentPulse());
                Sends(program, pulse.TurnOffAll, Command(14, 0, 100, 0xC0, 0x20));

                // Each reading of the hands sets the motors again, from the first reading as zero: in
                // the arterial pressure mode motor 2 stays off, and the left hand pressed past 5 (of
                // 100 at 0x7FFFFF) stops motor 3.
                Sends(program, () => program.Mannequin.Send(15, 0, 0, 4, 0, 0, 0), Command(14, 0, 100, 0xFF, 0x20));
                pulse.SetArterialPressureMode(true);
                Sends(program, () => program.Mannequin.Send(15, 0, 0, 8, 0, 0, 0), Command(14, 0, 100, 0xFB, 0x20));
                Sends(program, () => program.Mannequin.Send(15, 0, 0, 11, 0, 0, 0), Command(14, 0, 100, 0xF3, 0x20));
                Sends(program, pulse.ResetDefaults, Command(14, 0, 80, 0x3F, 0));
                Sends(program, () => program.Mannequin.Send(15, 0, 0, 11, 0, 0, 0), Command(14, 0, 80, 0x37, 0));
            }
        }

        [Fact]
        public void PrecordialSignsReachTheMannequin()
        {
            using (var program = new StartedProgram())
            {
                // The regions and the upper impulse in bits, the apex seen, the frequency and the force.
                Sends(program, null, Command(13, 0x17, 0, 80, 1));
                var precordial = program.Get<IPrecordialDomainService>();
                Sends(program, () => precordial.SetFrequency(70), Command(13, 0x17, 0, 70, 1));
                Sends(program, () => precordial.SetAscendingAorta(false), Command(13, 0x16, 0, 70, 1));
                Sends(program, () => precordial.SetPulmonaryTrunkRegion(false), Command(13, 0x14, 0, 70, 1));
                Sends(program, () => precordial.SetAbdominalAorta(false), Command(13, 0x10, 0, 70, 1));
                Sends(program, () => precordial.SetHeathbeat(HeartbeatType.Strengthened), Command(13, 0x18, 0, 70, 1));
                Sends(program, () => precordial.SetViewHeartRegion(ViewHeartRegionType.Apex), Command(13, 0x18, 1, 70, 1));
                Sends(program, () => precordial.SetLocalizationUpperImpulse(LocalizationUpperImpulseType.RightVeterculHeart), Command(13, 0x88, 1, 70, 1));
                Sends(program, () => precordial.SetAreaUpperImpulse(AreaUpperImpulseType.Lifted), Command(13, 0xD8, 1, 70, 1));
                Sends(program, () => precordial.SetForceUpperImpulse(ForceUpperImpulseType.Negative), Command(13, 0xD8, 1, 70, 0));

                // With no upper impulse the force is normal again, and neither force nor area is taken.
                Sends(program, () => precordial.SetLocalizationUpperImpulse(LocalizationUpperImpulseType.None), Command(13, 0x08, 1, 70, 1));
                Assert.Throws<Exception>(() => precordial.SetForceUpperImpulse(ForceUpperImpulseType.Reinforced));
                Assert.Throws<Exception>(() => precordial.SetAreaUpperImpulse(AreaUpperImpulseType.Normal));

                Sends(program, () => precordial.SetScenario(new Precordial(90) { AbdominalAorta = false }), Command(13, 0x13, 0, 90, 1));
                Sends(program, precordial.TurnOffAll, Command(13, 0, 0, 90, 1));
                Sends(program, precordial.ResetDefaults, Command(13, 0x17, 0, 80, 1));
            }
        }

        [Fact]
        public void EyelidsOpenCloseAndBlinkByThemselves()
        {
            using (var program = new StartedProgram())
            {
                // Only the eye service blinks by itself, every 3 to 3.5 s; the eye manager, which
                // closes at 170 too, is in manual mode.
                var closes = new List<long>();
                var watch = Stopwatch.StartNew();
                for (var seen = Regex.Matches(Received(program, 0), Command(2, 170, 170)).Count; watch.ElapsedMilliseconds < 10000; Thread.Sleep(10))
                {
                    var count = Regex.Matches(Received(program, 0), Command(2, 170, 170)).Count;
                    closes.AddRange(Enumerable.Repeat(watch.ElapsedMilliseconds, count - seen));
                    seen = count;
                }
                Assert.True(closes.Count >= 2, string.Join(" ", closes));
                Assert.All(closes.Zip(closes.Skip(1), (last, next) => next - last), gap => Assert.InRange(gap, 2000, 4500));

                // The eye manager takes its positions from its settings at each command.
                var configuration = Lanlaria.Medicine.Core.Configuration.EyeConfiguration.GetInstance();
                configuration.LeftCloseEyelid = configuration.RightCloseEyelid = 100;
                configuration.LeftOpenEyelid = configuration.RightOpenEyelid = 200;
                var eyes = program.Get<IEyeService>();
                var manager = program.Get<IEyeManager>();

                // In manual mode it does not blink either, and each opens and closes when told.
                eyes.SetManualMode();
                Thread.Sleep(1000);
                var from = program.Mannequin.Frames().Count;
                Thread.Sleep(3500);
                Assert.Empty(Received(program, from));
                Sends(program, eyes.Close, Command(2, 170, 170));
                Sends(program, eyes.Open, Command(2, 245, 245));
                Sends(program, manager.CloseEye, Command(2, 100, 100));
                Sends(program, () => manager.SetManualMode(false), Command(2, 200, 200));
            }
        }

        /// <summary>
        /// A command as the mannequin receives it: its id and data in hex.
        /// </summary>
        private static string Command(params byte[] bytes) => BitConverter.ToString(bytes);

        /// <summary>
        /// The commands of the frames the mannequin received after the first ones, in hex.
        /// </summary>
        private static string Received(StartedProgram program, int from) =>
            string.Join("|", program.Mannequin.Frames().Skip(from).Select(frame => BitConverter.ToString(frame, 2, frame.Length - 3)));

        /// <summary>
        /// Runs the action and waits until the frames received after it (with no action, since the
        /// start) hold the commands in this order.
        /// </summary>
        private static void Sends(StartedProgram program, Action action, params string[] commands)
        {
            var from = action == null ? 0 : program.Mannequin.Frames().Count;
            action?.Invoke();
            var expected = string.Join(".*", commands);
            Assert.True(Wait.Until(() => Regex.IsMatch(Received(program, from), expected)), expected + " not in " + Received(program, from));
        }
    }
}
