using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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
                // Commands added from two threads at once all reach the mannequin (the frames pass 255 bytes). Each round
                // starts with a command of its own: the link does not send the same frame twice in a row.
                for (var round = 0; round < 40; round++)
                {
                    var from = program.Mannequin.Received.Length;
                    provider.AddCommand(CommandCreator.CreateCyanosisCommand(round));
                    var barrier = new Barrier(2);
                    var adders = Enumerable.Range(0, 2).Select(half => new Thread(() =>
                    {
                        barrier.SignalAndWait();
                        for (var value = 10 + half; value < 250; value += 2)
                            provider.AddCommand(CommandCreator.CreateCyanosisCommand(value));
                    })).ToList();
                    adders.ForEach(adder => adder.Start());
                    adders.ForEach(adder => adder.Join());
                    Assert.True(Wait.Until(() =>
                    {
                        var sent = BitConverter.ToString(program.Mannequin.Received.Skip(from).ToArray());
                        return Enumerable.Range(10, 240).All(value => sent.Contains($"04-{value:X2}"));
                    }), $"round {round}");
                }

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
                // A command cut short at the end of a frame is dropped, not the commands before it.
                program.Mannequin.Send(12, 46, 15, 0, 0);
                Assert.True(Wait.Until(() => events.Contains("pump 46")));

                var availability = new List<bool>();
                provider.AvailabilityChanged += availability.Add;
                program.Mannequin.Dispose();
                Assert.True(Wait.Until(() => availability.Contains(false)));
                Assert.False(provider.IsAvailable);
            }
        }
    }
}
