using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Domain.Dummy;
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

                // The charge is the mean of the readings; the alarm comes at 25 or below, and again
                // only once the mean has risen above it.
                foreach (var charge in new byte[] { 0, 10, 200, 0, 0 })
                {
                    program.Mannequin.Send(17, charge);
                }
                var expected = new[] { "state True True", "battery 50 True", "battery 25 False", "low", "battery 20 False",
                    "battery 33 True", "battery 26 False", "battery 22 False", "low" };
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
