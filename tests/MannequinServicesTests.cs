using System.Collections.Concurrent;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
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
    }
}
