/*
 * Drives the manikin data provider that the start container builds, with a loopback TcpListener,
 * and in one test a serial pair, standing in for the manikin, and checks the settings file and the
 * training report. Provider saves settings pointing at the listener, starts the container and
 * records every provider event as a string in a shared queue. AcceptLink takes the provider's
 * connection and proves it is being read, and AssertEvents compares and drains the queue, so each
 * step asserts one batch of events. The collection attribute keeps these tests from running in
 * parallel with others that share the process-wide working directory and settings.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Autofac;
using HtmlAgilityPack;
using Lanlaria.Medicine.Core.Utils;
using Newtonsoft.Json.Linq;
using RobotPatient.Start;
using SymeTix.Common.Enums;
using SymeTix.Core.Configuration;
using SymeTix.Core.Infrastructure.Providers;
using SymeTix.Core.Utils;
using SymeTix.DataAccessCore.Models.Training;
using Xunit;

namespace RobotPatient.Tests
{
    /// <summary>
    /// The trainer: the Grisha manikin link (a TcpListener or a pseudo-terminal plays the manikin),
    /// its settings and the training report.
    /// </summary>
    [Collection(WorkingDirectoryCollection.Name)]
    public class TrainerTests : TemporaryWorkingDirectory
    {
        private readonly int port = NetworkTests.FreePort();
        private readonly TcpListener manikin;
        private readonly ConcurrentQueue<string> events = new ConcurrentQueue<string>();

        public TrainerTests()
        {
            // The listener starts in the constructor so the provider's connect attempt finds it
            // already waiting.
            manikin = new TcpListener(IPAddress.Loopback, port);
            manikin.Start();
        }

        public override void Dispose()
        {
            manikin.Stop();
            base.Dispose();
        }

        /// <summary>
        /// 0xB1, the count of the bytes that follow, the type and its values, and the checksum.
        /// </summary>
        private static byte[] Frame(params byte[] data)
        {
            // For Frame(0x0B, 80) this gives B1 03 0B 50 followed by the checksum of those four
            // bytes; the count includes the checksum byte.
            var frame = new byte[] { 0xB1, (byte)(data.Length + 1) }.Concat(data).ToArray();
            return frame.Concat(new[] { ChecksumHelper.ComputeChecksumByTable(frame) }).ToArray();
        }

        /// <summary>
        /// The provider as the start creates it, from settings that point its TCP link at this test.
        /// </summary>
        private IGrishaDataProvider Provider(int scenarioCount)
        {
            var settings = SymeTixConfiguration.Default;
            settings.ConnectionType = AdapterType.WIRELESS;
            settings.DummyIp = "127.0.0.1";
            settings.DummyPort = port;
            settings.VersionConfiguration = VersionCollectionConfiguration.Default.VersionCollection.First(v => v.ScenarioCount == scenarioCount);
            // Saved before the start runs; First throws if no stored version has the requested
            // scenario count.
            settings.Save();

            var provider = SymeTixStart.Start().Resolve<IGrishaDataProvider>();
            provider.OnChangeMode += mode => events.Enqueue($"Mode {mode}");
            provider.OnPerformAction += (action, result) => events.Enqueue($"{action} {result}");
            provider.OnFinishMode += result => events.Enqueue($"FinishMode {result}");
            provider.OnFinishCycle += result => events.Enqueue($"FinishCycle {result}");
            provider.OnChangeBatteryCharge += charge => events.Enqueue($"Battery {charge}");
            provider.OnChangeTime += (minutes, seconds) => events.Enqueue($"Time {minutes}:{seconds:00}");
            return provider;
        }

        private void AssertEvents(params string[] expected)
        {
            // Waits for at least as many events as expected, reporting the ones seen on timeout.
            // It then sleeps briefly so any extra events arrive and fail the exact comparison;
            // with nothing expected the wait passes at once and only the sleep catches stray
            // events.
            Assert.True(Wait.Until(() => events.Count >= expected.Length), string.Join(", ", events));
            Thread.Sleep(100);
            Assert.Equal(expected, events.ToArray());
            while (events.TryDequeue(out _)) { }
        }

        /// <summary>
        /// Accepts the provider's connection and waits until the provider reads from it.
        /// </summary>
        private Socket AcceptLink()
        {
            var socket = manikin.AcceptSocket();
            // A battery frame goes first, and its event proves the provider reads this socket
            // before the test sends anything else.
            socket.Send(Frame(0x0B, 80));
            AssertEvents("Battery 80");
            return socket;
        }

        private Socket SendFrames(int scenarioCount, params byte[][] frames)
        {
            Provider(scenarioCount);
            var link = AcceptLink();
            // All frames go out in one send, so the provider must split a single read into many
            // frames.
            link.Send(frames.SelectMany(f => f).ToArray());
            return link;
        }

        private static void AssertClosed(Socket socket)
        {
            // A zero-byte receive means the provider closed its end; the timeout makes a link left
            // open fail with an exception instead of hanging.
            socket.ReceiveTimeout = 5000;
            Assert.Equal(0, socket.Receive(new byte[1]));
        }

        [Fact]
        public void EachMessageRaisesItsEventWithTheDetailedResultsOfNineScenarios()
        {
            // Each frame raises one event in order, except two type 0x0A frames that each raise a
            // FinishMode and a FinishCycle event. Time frames carry seconds as two bytes, high
            // first: 0x013D is 317 seconds, shown as 5:17, and 0x002D is 45, shown as 0:45.
            SendFrames(9,
                Frame(0x01, 3), Frame(0x02, 1), Frame(0x02, 2), Frame(0x02, 3), Frame(0x03, 1), Frame(0x03, 2), Frame(0x03, 3),
                Frame(0x04, 0), Frame(0x04, 1), Frame(0x04, 2), Frame(0x05, 1), Frame(0x05, 2), Frame(0x05, 3),
                Frame(0x06, 1), Frame(0x06, 0), Frame(0x07, 0), Frame(0x07, 1), Frame(0x07, 2), Frame(0x08, 1), Frame(0x08, 0),
                Frame(0x09, 0), Frame(0x09, 1), Frame(0x09, 2), Frame(0x0A, 0x0A), Frame(0x0A, 0x14), Frame(0x0A, 0x06),
                Frame(0x0B, 42), Frame(0x0C, 0x01, 0x3D), Frame(0x0C, 0x00, 0x2D));
            AssertEvents("Mode 3", "Compression Success", "Compression TooLow", "Compression TooHigh",
                "Ivl Success", "Ivl TooLow", "Ivl TooHigh", "PrecardialPunch Error", "PrecardialPunch Success", "PrecardialPunch TooHigh",
                "XiphoidFracture Success", "RibFracture Success", "PainShock Success", "HeadMove Success", "HeadMove JutOutLowerJaw",
                "Turn BackUp", "Turn OnSide", "Turn BackDown", "EyesState Success", "EyesState Error",
                "Bleeding NoBleeding", "Bleeding Success", "Bleeding Error", "FinishMode Success", "FinishCycle Success",
                "FinishMode Error", "FinishCycle Error", "FinishMode Success", "Battery 42", "Time 5:17", "Time 0:45");
        }

        [Fact]
        public void FewerScenariosGivePassOrFailResultsAndSwapTheBleedingCodes()
        {
            // With six scenarios, compression code 2 and ventilation code 3 give Error instead of
            // TooLow or TooHigh. Type 0x06 codes 0 to 2 give three head positions, and bleeding
            // codes 1 and 2 give Error and Success, the reverse of the nine-scenario mapping.
            SendFrames(6,
                Frame(0x02, 1), Frame(0x02, 2), Frame(0x03, 1), Frame(0x03, 3), Frame(0x06, 0), Frame(0x06, 1), Frame(0x06, 2),
                Frame(0x09, 1), Frame(0x09, 2));
            AssertEvents("Compression Success", "Compression Error", "Ivl Success", "Ivl Error", "HeadMove NoAngle",
                "HeadMove JutOutLowerJaw", "HeadMove HeadTiltedBack", "Bleeding Error", "Bleeding Success");
        }

        [Fact]
        public void AFrameSplitOverTwoReadsIsJoinedAndOneWithABadChecksumIsDropped()
        {
            var bad = Frame(0x01, 4);
            // Index 4 of this five-byte frame is its checksum, so flipping it must get the frame
            // dropped while the valid frame after it is still read.
            bad[4] ^= 0xFF;
            var split = Frame(0x0C, 0x01, 0x3D);
            // Only the first three bytes of the six-byte time frame go out here, so no Time event
            // may appear until the rest is sent.
            var tcp = SendFrames(9, bad, Frame(0x01, 5), split.Take(3).ToArray());
            AssertEvents("Mode 5");
            tcp.Send(split.Skip(3).ToArray());
            AssertEvents("Time 5:17");
        }

        [Fact]
        public void LinkSwitchesBetweenTcpAndSerialAndSendsModesOverTheCurrentOne()
        {
            var provider = Provider(9);
            var tcp = AcceptLink();
            Assert.Equal(AdapterType.WIRELESS, provider.GetCurrentAdapterType());
            // Reconnect closes the current TCP socket and connects again, which the listener
            // accepts as a new link.
            provider.Reconnect();
            AssertClosed(tcp);
            tcp = AcceptLink();
            provider.HardwareAdapterOnSend(3);
            // A mode command goes out as AA BB followed by the mode number; the reset command
            // below uses 68 as that byte.
            Assert.Equal(new byte[] { 0xAA, 0xBB, 3 }, NetworkTests.ReadAtLeast(tcp, 3));

            using (var serial = new SerialPair())
            {
                // The provider gets the program end of the pseudo-terminal; the test reads and
                // writes the other end.
                SymeTixConfiguration.Default.ComPort = serial.Program;
                provider.ChangeHardwareAdapter(AdapterType.COM);
                AssertClosed(tcp);
                Assert.Equal(AdapterType.COM, provider.GetCurrentAdapterType());
                provider.Reconnect();
                provider.SendResetMode();
                Assert.Equal(new byte[] { 0xAA, 0xBB, 68 }, serial.Read(3));
                serial.Write(Frame(0x0B, 60));
                AssertEvents("Battery 60");

                provider.ChangeHardwareAdapter(AdapterType.WIRELESS);
                tcp = AcceptLink();
                Assert.Equal(AdapterType.WIRELESS, provider.GetCurrentAdapterType());
                // After switching back, frames on the serial line must raise no event, so the
                // serial link is no longer read.
                serial.Write(Frame(0x0B, 50));
                AssertEvents();
            }
            // Gives a link that was switched off time to connect again, which would show up as a
            // pending connection.
            Thread.Sleep(200);
            Assert.False(manikin.Pending(), "a link that was switched off connected again");
            // The manikin's end of the current link stays open until here, or its finalizer could close it.
            GC.KeepAlive(tcp);
        }

        [Fact]
        public void SettingsAreWrittenWithTheirDefaultsLoadedWhenEditedAndSaved()
        {
            Assert.Equal(AdapterType.COM, SymeTixConfiguration.Default.ConnectionType);
            Assert.Equal("Гриша-10", SymeTixConfiguration.Default.VersionConfiguration.VersionName);
            var versions = VersionCollectionConfiguration.Default;
            // Dropping five versions from index 5 leaves a collection whose last entry is the
            // version expected after the reload.
            versions.VersionCollection.RemoveRange(5, 5);
            versions.Save();
            // Deleting the trainer file makes the reload write a new one with defaults.
            File.Delete("Configs/SymeTixConfiguration.conf");

            // A new trainer configuration takes the last version of the edited collection.
            ReloadSettings();
            Assert.Equal("Гриша-05", SymeTixConfiguration.Default.VersionConfiguration.VersionName);
            var file = JObject.Parse(File.ReadAllText("Configs/SymeTixConfiguration.conf"));
            // The file is JSON keyed by the captions as they stand, and the newly written file
            // holds the default address.
            Assert.Equal("192.168.0.101", (string)file["IP - адрес манекена:"]);
            file["Тип подключения(USB/WIFI):"] = (int)AdapterType.WIRELESS;
            file["Порт манекена:"] = 5000;
            File.WriteAllText("Configs/SymeTixConfiguration.conf", file.ToString());

            ReloadSettings();
            var settings = SymeTixConfiguration.Default;
            Assert.Equal(AdapterType.WIRELESS, settings.ConnectionType);
            Assert.Equal(5000, settings.DummyPort);
            settings.BlockAfterFinish = true;
            settings.Save();
            ReloadSettings();
            Assert.True(SymeTixConfiguration.Default.BlockAfterFinish);
            Assert.Equal(5000, SymeTixConfiguration.Default.DummyPort);
        }

        [Fact]
        public void ReportIsFilledFromATrainingWithRepeatedActsJoinedAndNamedAfterItsStart()
        {
            var training = new Training
            {
                Student = new SymeTix.DataAccessCore.Models.Student.Student { Name = "Иван Петров", GroupName = "101" },
                Name = "Клиническая смерть",
                Result = true,
                StartTime = new DateTime(2024, 1, 5, 9, 30, 0),
                ElapsedTime = new TimeSpan(1, 2, 3),
                Acts = new[] { ("Компрессия", 3), ("ИВЛ", 5), ("Компрессия", 1), ("Компрессия", 2), ("Компрессия", 7) }
                    .Select(a => new Operation { Name = a.Item1, Time = TimeSpan.FromSeconds(a.Item2) }).ToList()
            };
            var report = new HtmlDocument();
            // Acts are sorted by time and runs with the same name are joined. The compressions at
            // 1, 2 and 3 seconds become one range marked (x3), while the one at 7 stays separate
            // because the act at 5 comes between.
            report.LoadHtml(ReportCreator.Create(training));
            // The start time is shown as dd.MM.yyyy HH:mm, the elapsed 1:02:03 as 01:02:03, and a
            // true result as the quoted word.
            Assert.Equal(new[] { "Иван Петров", "101", "05.01.2024 09:30", "01:02:03", "Клиническая смерть", "достаточно", "не провел циклы" },
                new[] { "name", "group", "startTime", "duration", "task", "result", "cyclesCount" }.Select(id => report.GetElementbyId(id).InnerText));
            Assert.Null(report.GetElementbyId("cyclesContainer"));
            Assert.Equal(new[] { "00:00:01-00:00:03 Компрессия (x3)", "00:00:05 ИВЛ", "00:00:07 Компрессия" },
                report.GetElementbyId("acts").ChildNodes.Select(p => p.InnerText));
            // The name is the start time as yyyyMMdd_HHmm followed by the student's name with its
            // space replaced by an underscore.
            Assert.Equal("20240105_0930_Иван_Петров", ReportCreator.CreateReportName(training));

            training.Acts.Clear();
            report.LoadHtml(ReportCreator.Create(training));
            // With no acts, the report leaves out the acts table entirely.
            Assert.Null(report.GetElementbyId("actsTable"));
        }
    }
}
