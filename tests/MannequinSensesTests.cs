using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using Drabevex.Medicine.Network.Extensions;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Core;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.Services;
using Lanlaria.Medicine.Domain.ArterialPressure;
using Lanlaria.Medicine.Domain.Auscultation;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;
using Lanlaria.Medicine.Domain.Infrastructure;
using Xunit;

namespace RobotPatient.Tests
{
    [Collection(WorkingDirectoryCollection.Name)]
    public class MannequinSensesTests
    {
        /// <summary>
        /// Acts, then waits until a frame sent after the act holds the command. A device's frames
        /// are sent again after a while: the program drops frames that it reads in one chunk, and
        /// the eyes ignore a light that comes while they blink or rebuild.
        /// </summary>
        private static void Sends(StartedProgram program, OutgoingHardwareCommand expected, Action act, int tries = 1)
        {
            var mark = program.Mannequin.Frames().Count;
            var command = BitConverter.ToString(new[] { expected.Id }.Concat(expected.Data).ToArray());
            Assert.True(Enumerable.Range(0, tries).Any(_ =>
            {
                act();
                return Wait.Until(() => program.Mannequin.Frames().Skip(mark).Any(frame => BitConverter.ToString(frame).Contains(command)), 10000 / tries);
            }), command);
        }

        private static void Light(StartedProgram program, OutgoingHardwareCommand expected, params byte[] lights)
        {
            Sends(program, expected, () =>
            {
                for (var i = 0; i < lights.Length; i += 2)
                    program.Mannequin.Send(11, lights[i], lights[i + 1]);
            }, 10);
        }

        private static OutgoingHardwareCommand Pupils(PupilPosition left, PupilPosition right)
        {
            return CommandCreator.CreatePupilCommand(new PupilState { Left = left, Rigth = right });
        }

        [Fact]
        public void PupilsReactToTheLightTheMannequinReportsAsTheirPathologyAllows()
        {
            using (var program = new StartedProgram())
            {
                // With the eyes in manual mode no blink puts the pupils in manual mode. Frames carry
                // the light as left, right; the first is the services' normal light. Each handled
                // light moves the pupils by |light / normal - 1| / 2, and only the full-control
                // service, which the start leaves in charge, answers it.
                program.Get<IEyeService>().SetManualMode();
                var eyeManager = program.Get<IEyeManager>();
                var fullControl = program.Get<IPupilServiceFullControl>();
                // The start's first blink holds these pupils until 600 ms after the eyes open.
                Assert.True(program.Mannequin.Got(CommandCreator.CreateEyeCommand(245, 245)));
                Thread.Sleep(1000);
                var mark = program.Mannequin.Frames().Count;
                Light(program, CommandCreator.CreatePupilCommand(0.25, 0.25), 100, 100, 150, 150);
                Thread.Sleep(1000);
                Assert.Equal("03-A1-A1", string.Join("|", program.Mannequin.Frames().Skip(mark).Select(frame => BitConverter.ToString(frame, 2, frame.Length - 3))));
                fullControl.SetPathology(PupilPathologyType.RightOculomotorNerveInjury);
                Light(program, CommandCreator.CreatePupilCommand(0.45, 0.25), 50, 60);
                fullControl.SetPathology(PupilPathologyType.LeftOculomotorNerveInjury);
                Light(program, CommandCreator.CreatePupilCommand(0.45, 0), 100, 150);
                fullControl.SetPathology(PupilPathologyType.RightOptiNerveDamage);
                Light(program, CommandCreator.CreatePupilCommand(0.7, 0.25), 50, 200);
                fullControl.SetPathology(PupilPathologyType.LeftOptiNerveDamage);
                Light(program, CommandCreator.CreatePupilCommand(0.95, 0.5), 200, 50);
                fullControl.SetManualMode();

                // Light over the range closes a pupil, light under it opens it.
                eyeManager.SetManualMode(false);
                Light(program, CommandCreator.CreatePupilCommand(0, 0), 100, 100, 250, 2);
                eyeManager.SetPatalogy(PupilPathologyType.Unfriendly);
                Light(program, CommandCreator.CreatePupilCommand(0, 1), 100, 100, 250, 2);
                eyeManager.SetManualMode(true);

                var pupils = program.Get<IPupilService>();
                pupils.ResetManualMode();
                Light(program, Pupils(PupilPosition.Normal, PupilPosition.Normal), 100, 100);
                Light(program, Pupils(PupilPosition.Closed, PupilPosition.Closed), 100, 160);
                Light(program, Pupils(PupilPosition.Open, PupilPosition.Open), 40, 100);
                pupils.SetPathology(PupilPathologyType.DamageOculomotorNerve);
                Light(program, Pupils(PupilPosition.Normal, PupilPosition.Closed), 100, 160);
                pupils.SetPathology(PupilPathologyType.DamageOculomotorNerveAndIris);
                Light(program, Pupils(PupilPosition.Closed, PupilPosition.Normal), 100, 160);
                pupils.SetPathology(PupilPathologyType.DamageOptiNerve);
                Light(program, Pupils(PupilPosition.Normal, PupilPosition.Normal), 160, 100);
                pupils.SetPathology(PupilPathologyType.DamageOptiNerveAndOculomotorNerve);
                Light(program, Pupils(PupilPosition.Closed, PupilPosition.Closed), 160, 100);

                // The other pupil service takes a light at most every 600 ms.
                using (var other = new Lanlaria.Medicine.Core.Services.DummyServices.PupilService(program.Get<IDummyDataProvider>()))
                {
                    Light(program, CommandCreator.CreatePupilCommand2Byte(new PupilState()), 100, 100);
                    Light(program, CommandCreator.CreatePupilCommand2Byte(new PupilState { Left = PupilPosition.Closed, Rigth = PupilPosition.Closed }), 100, 160);
                    other.SetPathology(PupilPathologyType.DamageOculomotorNerve);
                    Light(program, CommandCreator.CreatePupilCommand2Byte(new PupilState { Rigth = PupilPosition.Closed }), 100, 160);
                }
            }
        }

        [Fact]
        public void SoundsPlayAndStopOnTheMannequin()
        {
            using (var program = new StartedProgram())
            {
                var sound = program.Get<IHardwareSoundService>();
                sound.Play("7", true);
                Assert.True(program.Mannequin.Got(CommandCreator.CreateSoundCommand(7, true)));
                Sends(program, CommandCreator.CreateSoundCommand(0, false), sound.Stop);
            }
        }

        [Fact]
        public void TheStethoscopeDotPlaysItsSoundOfThePathologyAndTheDotsLight()
        {
            using (var program = new StartedProgram())
            {
                var auscultation = program.Get<IAuscultationService>();
                auscultation.StorageWorkerManager.AddMarkToDot("Пульмональный клапан", 0x01020304);
                auscultation.StorageWorkerManager.AddMarkToDot("Аортальный клапан", 0x05060708);
                auscultation.SetAuscultationType(AuscultationType.HeartInFront);
                auscultation.SetPatology(auscultation.GetPathologies().Single(pathology => pathology.Name == "Норма"));
                var dots = auscultation.GetCurrentDots();
                Assert.Equal(new[] { "1 060", "2 061", "3 062", "4 063", "5 063" },
                    dots.Select(dot => $"{dot.DotId} {dot.Sound.GetSoundNumber()}").OrderBy(dot => dot));

                // The device reports the label under the stethoscope in four little-endian bytes and a
                // fifth. A lift before any dot of the pathology was touched leaves the link read.
                program.Mannequin.Send(19, 9, 9, 9, 9, 0);
                program.Mannequin.Send(19, 0, 0, 0, 0, 0);
                Sends(program, CommandCreator.CreateAuscultation("062"), () => program.Mannequin.Send(19, 4, 3, 2, 1, 0), 3);
                Assert.Equal(ManipulationType.Coordinates, dots.Single(dot => dot.DotId == 3).ManipulationType);
                Sends(program, CommandCreator.CreateAuscultation("000"), () => program.Mannequin.Send(19, 0, 0, 0, 0, 0), 3);

                // A lift after six touches in a row still stops the sound.
                for (var touch = 0; touch < 3; touch++)
                {
                    program.Mannequin.Send(19, 8, 7, 6, 5, 0);
                    program.Mannequin.Send(19, 4, 3, 2, 1, 0);
                }
                Sends(program, CommandCreator.CreateAuscultation("000"), () => program.Mannequin.Send(19, 0, 0, 0, 0, 0), 3);

                var off = new OutgoingHardwareCommand { Id = 16, Data = new byte[3] };
                AuscultationLightsConfiguration.Defalult.Dots.Single(dot => dot.DotId == 2).LightNumber = 10;
                Sends(program, CommandCreator.CreateAuskultationBacklightCommand(10, true), () => auscultation.SetLightState(2, true));
                Assert.Equal(ManipulationType.LightOn, dots.Single(dot => dot.DotId == 2).ManipulationType);
                Sends(program, off, () => auscultation.SetLightState(2, false));
                Assert.Equal(ManipulationType.LightOff, dots.Single(dot => dot.DotId == 2).ManipulationType);
                Sends(program, CommandCreator.CreateAuskultationBacklightCommand(AuscultationType.GolosForm3Variant),
                    () => auscultation.SetLightStateByPathology(AuscultationType.GolosForm3Variant, true));
                Sends(program, off, () => auscultation.SetLightStateByPathology(AuscultationType.GolosForm3Variant, false));

                var backlight = program.Get<IAuscultationBacklightService>();
                Sends(program, CommandCreator.CreateAuskultationBacklightCommand(AuscultationType.GolosForm1Variant),
                    () => backlight.TurnOn(AuscultationType.GolosForm1Variant));
                Sends(program, off, backlight.TurnOff);
            }
        }

        [Fact]
        public void TheKorotkoffSoundPlaysWhileTheCuffPressureIsBetweenDiastolicAndSystolic()
        {
            using (var program = new StartedProgram())
            {
                var pressure = program.Get<IArterialPressureService>();
                var pressures = new ConcurrentQueue<int>();
                pressure.PressureIncreased += pressures.Enqueue;
                pressure.StartPulsometry(new Pulsometry { Systolic = 120, Diastolic = 80 });
                // The stethoscope on the pressure dot, whose label is 1092224136 by default; the
                // device reports the cuff pressure plus 5, big-endian.
                Sends(program, CommandCreator.CreateAuscultation("071"), () => program.Mannequin.Send(19, 0x88, 0x04, 0x1A, 0x41, 0, 18, 0, 105), 3);
                program.Mannequin.Send(18, 2, 0);
                Sends(program, CommandCreator.CreateAuscultation("000"), () => program.Mannequin.Send(18, 0, 155), 3);
                Assert.Equal(new[] { 100, 150 }, pressures.Distinct());

                // Palpation on the arm device: frames of 0xFF and four bytes with a checksum.
                pressure.StartPalpation(new Pulsometry { Pulse = 72 });
                pressure.StopPalpation();
                var frames = new[] { new byte[] { 0xFF, 0, 0, 0, 72 }, new byte[] { 0xFF, 0x32, 0, 1, 0 } }
                    .SelectMany(frame => frame.Concat(new[] { frame.ComputeChecksum() })).ToArray();
                Assert.True(Wait.Until(() => program.Arm.Received.SequenceEqual(frames)));

                // The service of the arm device alone takes its reports: the pressure in three
                // digits and 17.
                var palpation = new ArterialPressureService(program.Get<IArterialPressureDataProvider>());
                var palpated = new ConcurrentQueue<int>();
                palpation.PressureIncreased += palpated.Enqueue;
                foreach (var report in new[] { "1300", "1a0\x11", "130\x11" })
                {
                    program.Arm.Socket.Send(Encoding.ASCII.GetBytes(report));
                    Thread.Sleep(100);
                }
                Assert.True(Wait.Until(() => palpated.Any()));
                Assert.Equal(new[] { 130 }, palpated);
            }
        }

        [Fact]
        public void CommandsPutTheirValuesWhereTheMannequinReadsThem()
        {
            using (new TemporaryWorkingDirectory())
            {
                var commands = new[]
                {
                    ("05-87", CommandCreator.CreateSoundCommand(7, true)),
                    ("11-01-02", CommandCreator.CreateAuscultation("258")),
                    ("10-00-04-00", CommandCreator.CreateAuskultationBacklightCommand(10, true)),
                    ("10-00-00-0F", CommandCreator.CreateAuskultationBacklightCommand(AuscultationType.GolosForm1Variant)),
                    ("03-06", Pupils(PupilPosition.Closed, PupilPosition.Open)),
                    ("03-A0-A0", CommandCreator.CreatePupilCommand2Byte(new PupilState { Left = PupilPosition.Open, Rigth = PupilPosition.Closed })),
                    ("03-A1-69", CommandCreator.CreatePupilCommand(0.25, 2))
                };
                Assert.All(commands, command => Assert.Equal(command.Item1, BitConverter.ToString(new[] { command.Item2.Id }.Concat(command.Item2.Data).ToArray())));
            }
        }

        [Fact]
        public void TheStethoscopesSoundStopsOnALiftInTheRemoteModeAndOnAResetOfThePathology()
        {
            using (var program = new StartedProgram())
            {
                // Played on the computer's devices (none here), the lift after six touches in a row
                // still sends the stop to the mannequin.
                var remote = new AuscultationService(PlayingSoundType.WinRemote, program.Get<ICommandBus>(), program.Get<IQueryBus>(), program.Get<IDummyDataProvider>());
                remote.StorageWorkerManager.AddMarkToDot("Пульмональный клапан", 0x01020304);
                remote.StorageWorkerManager.AddMarkToDot("Аортальный клапан", 0x05060708);
                remote.SetAuscultationType(AuscultationType.HeartInFront);
                remote.SetPatology(remote.GetPathologies().Single(pathology => pathology.Name == "Норма"));
                for (var touch = 0; touch < 6; touch++)
                {
                    var label = touch % 2 == 0 ? 0x05060708 : 0x01020304;
                    program.Mannequin.Send(new byte[] { 19 }.Concat(BitConverter.GetBytes(label)).Concat(new byte[] { 0 }).ToArray());
                    Assert.True(Wait.Until(() => remote.Auscultation.CurrentDot?.DummyId.Exists(dummy => dummy.Label == label) == true));
                }
                Sends(program, CommandCreator.CreateAuscultation("000"), () => program.Mannequin.Send(19, 0, 0, 0, 0, 0), 3);

                // On the mannequin, a reset of the pathology stops its dot's sound.
                var auscultation = program.Get<IAuscultationService>();
                auscultation.SetAuscultationType(AuscultationType.HeartInFront);
                auscultation.SetPatology(auscultation.GetPathologies().Single(pathology => pathology.Name == "Норма"));
                Sends(program, CommandCreator.CreateAuscultation("062"), () => program.Mannequin.Send(19, 4, 3, 2, 1, 0), 3);
                Sends(program, CommandCreator.CreateAuscultation("000"), auscultation.ResetSelectedPathology);
            }
        }

        [Fact]
        public void ThePupilsMeasureTheLightAgainstTheFirstLightTheyCanUse()
        {
            using (var program = new StartedProgram())
            {
                // The eye manager's normal light is the first light, its right side at the normal size. The full-control
                // service waits for light on both sides: then 150 over 100 moves the pupils by 0.25. A blink that began
                // before the eyes' manual mode holds the full-control pupils until 600 ms after the eyes open.
                program.Get<IEyeService>().SetManualMode();
                var eyeManager = program.Get<IEyeManager>();
                Thread.Sleep(1000);
                eyeManager.SetManualMode(false);
                Light(program, CommandCreator.CreatePupilCommand(0.5, 0.5), 0, 200);
                eyeManager.SetManualMode(true);
                Light(program, CommandCreator.CreatePupilCommand(0.25, 0.25), 100, 100, 150, 150);
                // Light into one eye alone moves both pupils: (200 + 150) / 2 over 100 closes them by 0.375.
                Light(program, CommandCreator.CreatePupilCommand(0, 0), 200, 150);
            }
        }
    }
}
