using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy;
using Xunit;

namespace RobotPatient.Tests
{
    [Collection(WorkingDirectoryCollection.Name)]
    public class MannequinLinkTests
    {
        [Fact]
        public void CommandsReachTheMannequinAndItsFramesRaiseEvents()
        {
            using (var program = new StartedProgram())
            {
                var provider = program.Get<IDummyDataProvider>();
                Assert.True(Wait.Until(() => provider.IsAvailable));
                provider.AddCommand(CommandCreator.CreateCyanosisCommand(77));
                Assert.True(program.Mannequin.Got(CommandCreator.CreateCyanosisCommand(77)));

                var events = new ConcurrentQueue<string>();
                provider.IlluminationReceived += i => events.Enqueue($"light {i.Left} {i.Rigth}");
                provider.PumpPressureReceived += p => events.Enqueue($"pump {p}");
                provider.BatteryСhargeReceived += b => events.Enqueue($"battery {b.BatteryCharge} {b.IsCharging}");
                provider.ArterialPressureReceived += p => events.Enqueue($"pressure {p}");
                provider.DummyStateChanged += s => events.Enqueue($"state {s.IsHeadTurnedOver} {s.PulsecsimetrAttached}");
                provider.CprReceived += d => events.Enqueue($"cpr {d.Compression} {d.Ventilation} {d.Hands}");
                provider.PulseVoltageReceived += v => events.Enqueue($"pulse {v.LeftHandValue} {v.RightHandValue}");
                provider.AuscultationReceived += d => events.Enqueue($"dot {d}");
                program.Mannequin.Send(11, 10, 20, 12, 33, 17, 178, 18, 0x01, 0x2C);
                program.Mannequin.Send(9, 0x41, 10, 40, 12, 1, 15, 0x10, 0x27, 0x00, 0x01, 0x00, 0x80, 19, 3, 0, 0, 0, 0);
                var expected = new[] { "light 10 20", "pump 33", "battery 50 True", "pressure 300", "state True True", "cpr 40 12 True", "pulse 10000 -1", "dot 3" };
                Assert.True(Wait.Until(() => events.Count >= expected.Length));
                Assert.Equal(expected.OrderBy(e => e), events.OrderBy(e => e));

                // A frame with a wrong checksum raises nothing.
                program.Mannequin.Socket.Send(new byte[] { 0xA1, 2, 12, 44, 0x00 });
                System.Threading.Thread.Sleep(100);
                program.Mannequin.Send(12, 45);
                Assert.True(Wait.Until(() => events.Contains("pump 45")));
                Assert.DoesNotContain("pump 44", events);

                var availability = new List<bool>();
                provider.AvailabilityChanged += availability.Add;
                program.Mannequin.Dispose();
                Assert.True(Wait.Until(() => availability.Contains(false)));
                Assert.False(provider.IsAvailable);
            }
        }
    }
}
