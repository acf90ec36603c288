/*
 * Exercises shared library pieces in memory and over real loopback sockets. These include
 * NetworkNode and DifNode trading bytes with clients, the bit and nibble helpers, protocol start
 * values, the lookup tables, and the JSON and XML file helpers. The network tests take a free port
 * from NetworkTests and poll with Wait.Until, because OnReceived fires on another thread. Data can
 * also arrive in several chunks, so the tests count the flattened bytes rather than the handler
 * calls. That keeps the checks independent of how TCP splits the stream.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using CommonLibrary.Connection;
using CommonLibrary.Enums;
using CommonLibrary.Information;
using CommonLibrary.Protocol;
using CommonLibrary.Util;
using Drabevex.KnowledgeTesting.Utils;
using Newtonsoft.Json;
using Xunit;

namespace RobotPatient.Tests
{
    public class CommonLibraryTests
    {
        [Fact]
        public void NetworkNodeExchangesBytesWithAPeer()
        {
            var port = NetworkTests.FreePort();
            var received = new ConcurrentQueue<byte[]>();
            // Given an address starting with @, the node accepts connections on the port, as the
            // peers below show.
            using (var node = new NetworkNode($"@tcp://127.0.0.1:{port}"))
            using (var peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            using (var other = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // A ConcurrentQueue is used because the handler runs on the node's thread while
                // the test thread reads the queue.
                node.OnReceived += received.Enqueue;
                peer.Connect(IPAddress.Loopback, port);
                peer.Send(new byte[] { 1, 2, 3 });
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 3));
                Assert.True(node.Send(new byte[] { 7, 8 }));
                // This blocks until at least two bytes have arrived from the node.
                Assert.Equal(new byte[] { 7, 8 }, NetworkTests.ReadAtLeast(peer, 2));
                Assert.True(node.CanListen);

                // The node answers the peer it heard from last.
                other.Connect(IPAddress.Loopback, port);
                other.Send(new byte[] { 4 });
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 4));
                peer.Send(new byte[] { 5 });
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 5));
                // The peer sent byte 5 after the other client sent byte 4, so 9 must reach peer
                // and not other.
                Assert.True(node.Send(new byte[] { 9 }));
                Assert.Equal(new byte[] { 9 }, NetworkTests.ReadAtLeast(peer, 1));
            }
        }

        [Fact]
        public void DifNodeServesOneClient()
        {
            var port = NetworkTests.FreePort();
            var received = new ConcurrentQueue<byte[]>();
            using (var node = new DifNode("127.0.0.1", port))
            using (var peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                node.OnReceived += received.Enqueue;
                // Send returns false while no client is connected.
                Assert.False(node.Send(new byte[] { 1 }));
                peer.Connect(IPAddress.Loopback, port);
                peer.Send(new byte[] { 4, 5 });
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 2));
                // The bytes arrive in the order sent, 4 then 5.
                Assert.Equal(new byte[] { 4, 5 }, received.SelectMany(b => b));
                Assert.True(node.Send(new byte[] { 6 }));
                Assert.Equal(new byte[] { 6 }, NetworkTests.ReadAtLeast(peer, 1));
            }
        }

        [Fact]
        public void BitHelpersReadNibblesAndBits()
        {
            // For 0xA7 the low nibble is 7 and the high nibble is A.
            Assert.Equal(0x07, BytesConverter.GetLowNibble(0xA7));
            Assert.Equal(0x0A, BytesConverter.GetHighNibble(0xA7));
            // SetHighBit sets or clears bit 7: 0x05 with bit 7 set is 0x85.
            Assert.Equal(0x85, BytesConverter.SetHighBit(0x05, true));
            Assert.Equal(0x05, BytesConverter.SetHighBit(0x85, false));
            // 0x04 has only bit 2 set.
            Assert.True(BytesConverter.GetBit(0x04, 2));
            Assert.False(BytesConverter.GetBit(0x04, 1));
            // With n = 2 the result is false and with n = 3 it is true, so bit 2 only counts once
            // n is 3.
            Assert.False(BytesConverter.CheckBitsTo(0x04, 2));
            Assert.True(BytesConverter.CheckBitsTo(0x04, 3));
        }

        [Fact]
        public void ProtocolStartsWithTheScenarioTitleAndTheStateVitalSigns()
        {
            var protocol = new Protocol();
            var start = new DateTime(2026, 1, 2, 3, 4, 5);
            // The scenario selects the title, and the ECG state supplies the vital signs as
            // strings.
            protocol.Start(start, EScenario.GPTah, EEkgState.GPTah);
            Assert.Equal(start, protocol.StartTime);
            Assert.Equal(TextInformation.FullReanimationGTah, protocol.Scenario);
            Assert.Equal("48", protocol.Breath);
            Assert.Equal("180", protocol.Pulse);
            Assert.Equal("84/60", protocol.Pressure);

            // A manual run gets the no-scenario title, and the Death state gives zero pressure.
            protocol.Start(start, EScenario.Manual, EEkgState.Death);
            Assert.Equal(TextInformation.NoScenarioName, protocol.Scenario);
            Assert.Equal("0/0", protocol.Pressure);
        }

        [Fact]
        public void TablesGiveTheirValuesForAnEcgState()
        {
            Assert.Equal("Призыв на помощь.", Messages.Dictionary[EMessage.HelpCall]);
            Assert.Equal(5, NumericInformation.GetEkgState(EEkgState.WPWAlive));
            Assert.Equal(0, NumericInformation.GetEkgState(EEkgState.Death));
            Assert.Equal(36.9f, NumericInformation.GetTemperature(EEkgState.Normal));
            Assert.Equal(EHeartAuscultation.WPW, ReanimationToAuscultationConverter.ConvertToHeart(EEkgState.WPWAlive));
            Assert.Equal(EHeartAuscultation.Death, ReanimationToAuscultationConverter.ConvertToHeart(EEkgState.Asystol));
            // The pulse for GTah must lie between 0 and the configured maximum, with both ends
            // included.
            Assert.InRange(NumericInformation.GetPulse(EEkgState.GTah), 0, NumericInformation.GetMedicalParamMaxValue(EMedicalParams.Pulse));
            // Two hundred draws make any value outside 1 to 3 very likely to appear. InRange
            // includes both bounds.
            var qualities = Enumerable.Range(0, 200).Select(i => SoundRandomizator.Next()).ToList();
            Assert.All(qualities, q => Assert.InRange(q, 1, 3));
        }

        /// <summary>
        /// Best is declared as the base Answer but holds a ChoiceAnswer, so each helper must keep
        /// the derived type.
        /// </summary>
        public class Sample
        {
            public string Name { get; set; }
            public int[] Values { get; set; }
            public Answer Best { get; set; }
        }

        /// <summary>
        /// XmlInclude lets XmlSerializer write and read a ChoiceAnswer where an Answer is declared;
        /// without it, serializing this Sample throws.
        /// </summary>
        [XmlInclude(typeof(ChoiceAnswer))]
        public class Answer
        {
        }

        public class ChoiceAnswer : Answer
        {
            public int Weight { get; set; }
        }

        [Fact]
        public void JsonAndXmlHelpersSaveAndLoadAnObject()
        {
            // A temp file is shared by both helpers and deleted in finally even when an assertion
            // fails.
            var path = Path.GetTempFileName();
            try
            {
                var sample = new Sample { Name = "Гриша", Values = new[] { 1, 2 }, Best = new ChoiceAnswer { Weight = 3 } };
                JsonHelper<Sample>.SaveToFile(sample, path);
                var json = JsonHelper<Sample>.LoadFromFile(path);
                Assert.Equal(sample.Name, json.Name);
                Assert.Equal(sample.Values, json.Values);
                // Best comes back as ChoiceAnswer, so the JSON helper stores type information in
                // the file.
                Assert.Equal(3, Assert.IsType<ChoiceAnswer>(json.Best).Weight);
                // A type name that another program wrote into the file is not followed: the file is refused.
                File.WriteAllText(path, "{\"$type\":\"Other.Sample, Other\",\"Name\":\"Гриша\"}");
                Assert.Throws<JsonSerializationException>(() => JsonHelper<Sample>.LoadFromFile(path));

                // The XML round trip checks only Name and Values.
                XmlHelper<Sample>.SaveToFile(sample, path);
                var xml = XmlHelper<Sample>.LoadFromFile(path);
                Assert.Equal(sample.Name, xml.Name);
                Assert.Equal(sample.Values, xml.Values);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DifNodeTakesTheNextClientWhenOneClosesOrItsSubscriberThrows()
        {
            var port = NetworkTests.FreePort();
            var received = new ConcurrentQueue<byte[]>();
            using (var node = new DifNode("127.0.0.1", port))
            using (var second = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            using (var third = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // Any chunk containing 9 makes the subscriber throw before it enqueues.
                node.OnReceived += bytes =>
                {
                    if (bytes.Contains((byte)9))
                    {
                        throw new InvalidOperationException();
                    }
                    received.Enqueue(bytes);
                };
                // The first client closes with nothing sent; the second one's subscriber throws.
                using (var first = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // Leaving the using block closes the first client straight after it connects.
                    first.Connect(IPAddress.Loopback, port);
                }
                second.Connect(IPAddress.Loopback, port);
                second.Send(new byte[] { 9 });
                // The third client connects while the node may still be busy with the second, so
                // it is served only after the node moves on.
                third.Connect(IPAddress.Loopback, port);
                third.Send(new byte[] { 4, 5 });
                Assert.True(Wait.Until(() => received.SelectMany(b => b).Count() == 2));
                // Only 4 and 5 arrive: the 9 never reaches the queue because the handler throws
                // first.
                Assert.Equal(new byte[] { 4, 5 }, received.SelectMany(b => b));
                // The node is still listening after a silent close and a throwing subscriber.
                Assert.True(node.CanListen);
            }
        }
    }
}
