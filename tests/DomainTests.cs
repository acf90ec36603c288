using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Lanlaria.Medicine.Domain.ArterialPressure;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Cpr;
using Lanlaria.Medicine.Domain.Cpr.Session;
using Lanlaria.Medicine.Domain.Cpr.Snapshot;
using Lanlaria.Medicine.Domain.Dummy.Breath;
using Lanlaria.Medicine.Domain.Dummy.Eye;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;
using Lanlaria.Medicine.Domain.Infrastructure;
using Xunit;

namespace RobotPatient.Tests
{
    [Collection(WorkingDirectoryCollection.Name)]
    public class DomainTests
    {
        [Fact]
        public void CprSessionSplitsCyclesAndScoresThem()
        {
            var session = new CprSession(30, 2);
            Assert.Throws<InvalidOperationException>(() => session.Write(new ManekenData()));
            session.Start();
            var time = DateTime.Now;
            var samples = new List<ManekenData>();
            // Two compressions 55 deep, a breath of 500, then the compression that opens the next cycle.
            foreach (var compression in new[] { 1, 2, 0, 1 })
            {
                var values = compression == 0 ? new[] { 300, 500, 0 } : new[] { 20, 40, 55, 30, 5, 0 };
                foreach (var value in values)
                {
                    time = time.AddMilliseconds(compression == 0 && value == 0 ? 500 : 100);
                    samples.Add(compression == 0 ? new ManekenData(0, 0, false, value, time) : new ManekenData(0, value, true, 0, time));
                }
            }
            samples.ForEach(session.Write);
            session.Stop();
            Assert.Throws<InvalidOperationException>(() => session.Stop());

            var snapshot = session.BuildSnapshot(new Configuration());
            Assert.Equal(2, snapshot.CyclesCount);
            Assert.Equal(55, snapshot.CompressionSnapshot.AverageDepth);
            Assert.Equal(100, snapshot.CompressionSnapshot.DepthEfficiency);
            Assert.Equal(75, snapshot.CompressionSnapshot.TotalRate, 6);
            Assert.Equal(Math.Sin(Math.PI / 4) * 50 + 50, snapshot.CompressionSnapshot.CompressionEfficiency, 6);
            Assert.Equal(500, snapshot.VentilationSnapshot.AverageVolume);
            Assert.Equal(500.0 / 6, snapshot.VentilationSnapshot.Efficiency, 6);
            Assert.Equal((snapshot.CompressionSnapshot.CompressionEfficiency * 75 + 500.0 / 6 * 25) / 100 * 1.1,
                snapshot.ReanimationEfficiency, 6);
        }

        [Fact]
        public void ManekenDataFactoryScalesTheBytes()
        {
            var factory = new ManekenDataFactory(0.5, 2, 10);
            var compression = factory.CreateData(new byte[] { 7, 100, 5, 30 });
            Assert.Equal((7, 50, true, 0), (compression.Id, compression.Compression, compression.Hands, compression.Ventilation));
            var noise = factory.CreateData(new byte[] { 7, 9, 4, 30 });
            Assert.Equal((0, false, 60), (noise.Compression, noise.Hands, noise.Ventilation));
            var breath = factory.CreateData(new byte[] { 7, 100, 0, 200 });
            Assert.Equal((0, 400), (breath.Compression, breath.Ventilation));
        }

        [Fact]
        public void PupilsReactToLightAsTheirPathologyAllows()
        {
            using (new TemporaryWorkingDirectory())
            {
                Assert.Equal("Closed Closed", React(new HealthPupil(), 150, 100));
                Assert.Equal("Open Open", React(new HealthPupil(), 100, 50));
                Assert.Equal("Normal Normal", React(new OptiNerveDamagePathology(true), 150, 100));
                Assert.Equal("Closed Closed", React(new OptiNerveDamagePathology(true), 100, 150));
                Assert.Equal("Normal Closed", React(new OculomotorNerveInjuryPatology(true), 150, 150));
                Assert.Equal("Closed Normal", React(new OculomotorNerveInjuryPatology(false), 150, 150));
            }
        }

        /// <summary>
        /// Right and left pupils after one light reading against a baseline of 100.
        /// </summary>
        private static string React(IPupilPathology pathology, int right, int left)
        {
            var pupil = new Pupil(100, 100) { Pathology = pathology };
            PupilState reacted = null;
            pupil.PupilPositionChanged += state => reacted = state;
            pupil.CheckEyePosition(right, left);
            return $"{reacted.Rigth} {reacted.Left}";
        }

        [Fact]
        public void EyesOpenCloseAndBlink()
        {
            using (new TemporaryWorkingDirectory())
            {
                var eyes = new Eyes();
                var moves = new List<(EyePosition, int, int)>();
                var reopened = new ManualResetEventSlim();
                eyes.Manipulated += (leftValue, rightValue, position) =>
                {
                    lock (moves)
                    {
                        moves.Add((position, leftValue, rightValue));
                        if (moves.Count == 5)
                            reopened.Set();
                    }
                };
                eyes.Open();
                eyes.Close();
                eyes.Blink();
                Assert.Equal(EyePosition.Close, eyes.CurrentPosition);
                Assert.True(reopened.Wait(5000));
                Assert.Equal(new[] { (EyePosition.Open, 245, 245), (EyePosition.Close, 170, 170), (EyePosition.Open, 245, 245), (EyePosition.Close, 170, 170), (EyePosition.Open, 245, 245) }, moves);
                Assert.True(Wait.Until(() => eyes.CurrentPosition == EyePosition.Open));
            }
        }

        [Fact]
        public void ExcursionScalesTheBreathPhasesWithTheRate()
        {
            var fast = new Excursion(32);
            Assert.Equal((5, 3, 7, 2), (fast.InspirationTime, fast.AfterInspirationTime, fast.ExpirationTime, fast.AfterExpirationTime));
            var none = new Excursion(0);
            Assert.Equal((0, 0, 0, 0), (none.InspirationTime, none.AfterInspirationTime, none.ExpirationTime, none.AfterExpirationTime));
        }

        [Fact]
        public void PulsometryKeepsValuesInTheirBounds()
        {
            var pulsometry = new Pulsometry();
            pulsometry.SetPusle(30);
            pulsometry.SetSystolic(300);
            pulsometry.SetDiastolic(-5);
            Assert.Equal((45, 255, 0), (pulsometry.Pulse, pulsometry.Systolic, pulsometry.Diastolic));
            pulsometry.SetPusle(150);
            pulsometry.SetDiastolic(200);
            Assert.Equal((120, 160), (pulsometry.Pulse, pulsometry.Diastolic));
        }

        [Fact]
        public void SettingsAreWrittenWithTheirDefaultsAndReadBack()
        {
            using (new TemporaryWorkingDirectory())
            {
                Assert.Equal(16, DummyConfiguration.Default.DefaultBreathingRate);
                Assert.Equal(200, EyeConfiguration.GetInstance().BlinkTime);
                Assert.Equal(1092224136, ArterialPressureDotsConfiguration.Default.ArterialPressureDots.Single());
                Assert.Contains("\"Количество вдохов в минуту\": 16", File.ReadAllText("Configs/DummyConfiguration.conf"));
                Assert.Contains("\"Время одного моргания (мсек):\": 200", File.ReadAllText("Configs/EyeConfiguration.conf"));
                Assert.Contains("1092224136", File.ReadAllText("Configs/ArterialPressureDotsConfiguration.conf"));

                File.WriteAllText("Configs/DummyConfiguration.conf", "{ \"Количество вдохов в минуту\": 20 }");
                File.WriteAllText("Configs/EyeConfiguration.conf", "{ \"Время одного моргания (мсек):\": 300 }");
                File.WriteAllText("Configs/ArterialPressureDotsConfiguration.conf", "{ \"Номер звука АД\": \"/Sounds/072.mp3\", \"Номера радио-меток АД\": [11, 22] }");
                TemporaryWorkingDirectory.ReloadSettings();
                Assert.Equal((20, 191), (DummyConfiguration.Default.DefaultBreathingRate, DummyConfiguration.Default.BatteryMax));
                Assert.Equal((300, 170), (EyeConfiguration.GetInstance().BlinkTime, EyeConfiguration.GetInstance().CloseLeftEyeValue));
                Assert.Equal("/Sounds/072.mp3", ArterialPressureDotsConfiguration.Default.SoundPath);
                Assert.Equal(new[] { 11, 22 }, ArterialPressureDotsConfiguration.Default.ArterialPressureDots);
            }
        }

        [Fact]
        public void CompressionDepthIsItsDeepestReading()
        {
            // The release starts with drops of 5 or less before the larger drop that ends the push.
            var time = DateTime.Now;
            var compression = new Compression(new[] { 20, 40, 55, 52, 49, 46, 30, 5, 0 }
                .Select(value => new ManekenData(0, value, true, 0, time = time.AddMilliseconds(100))).ToList());
            Assert.Equal((true, 55), (compression.IsEnded, compression.Depth));
        }
    }
}
