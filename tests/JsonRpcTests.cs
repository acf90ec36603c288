using System;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Core;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.Cpr;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Services.DummyServicesClientRealisations;
using Lanlaria.Medicine.Domain.ArterialPressure;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pulse.Enums;
using NetMQ;
using Newtonsoft.Json.Linq;
using RobotPatient.Start;
using Xunit;
using ZeroJsonRpcClient;
using ZeroJsonRpcClient.Clients;
using ZeroJsonRpcClient.Data;

namespace RobotPatient.Tests
{
    /// <summary>
    /// The remote clients against the JSON-RPC host that the start runs (step 2).
    /// </summary>
    [Collection(WorkingDirectoryCollection.Name)]
    public class JsonRpcTests : IDisposable
    {
        private readonly StartedProgram program = new StartedProgram();
        private readonly JsonRpcHost host;

        public JsonRpcTests()
        {
            CprModuleConfiguration.GetInstance().Network.Port1 = NetworkTests.FreePort();
            host = new JsonRpcHost(program.Kernel);
        }

        private IJsonRpcClient Client() => ZeroJsonRpcClientContext.CreateDefaultRpcClient(host.Address);

        /// <summary>
        /// CleanUp waits for every NetMQ socket of the process, so the host closes first.
        /// </summary>
        public void Dispose()
        {
            host.Dispose();
            ZeroJsonRpcClientContext.CleanUp();
            program.Dispose();
        }

        [Fact]
        public void ArterialPressureClientStartsGetsAndStopsAPulsometry()
        {
            var client = new ArterialPressureServiceClient(Client());
            var pulsometry = new Pulsometry { Diastolic = 70, Systolic = 125, Pulse = 66 };
            client.StartPulsometry(pulsometry);
            Assert.Equal(pulsometry, client.GetPulsometry());
            Assert.Equal(pulsometry, program.Get<IArterialPressureService>().CurrentPulsometry);
            client.StopPulsometry();
        }

        [Fact]
        public void AuscultationClientChoosesAPathologyAndLightsItsDots()
        {
            var client = new AuscultationServiceClient(Client());
            var service = program.Get<IAuscultationService>();
            client.SetLugnsMode(false);
            Assert.False(service.IsForwardLungs);
            client.SetAuscultationType(AuscultationType.HeartInFront);
            var pathologies = client.GetPathologies();
            Assert.NotEmpty(pathologies);
            Assert.All(pathologies, pathology => Assert.Equal(5, pathology.Dots.Count));

            client.SetPatology(pathologies[1]);
            Assert.Equal(pathologies[1].Name, service.Auscultation.SelectedPathology.Name);
            var dots = client.GetCurrentDots();
            Assert.Equal(pathologies[1].Dots.Select(dot => dot.DotId), dots.Select(dot => dot.DotId));

            client.SetLightState(dots[0].DotId, true);
            var light = AuscultationLightsConfiguration.Defalult.Dots.Single(dot => dot.DotId == dots[0].DotId).LightNumber;
            Assert.True(program.Mannequin.Got(CommandCreator.CreateAuskultationBacklightCommand(light, true)));
            Assert.Equal(ManipulationType.LightOn, client.GetCurrentDots()[0].ManipulationType);
            client.SetLightStateByPathology(AuscultationType.Heart, true);
            Assert.True(program.Mannequin.Got(CommandCreator.CreateAuskultationBacklightCommand(AuscultationType.Heart)));

            client.ResetSelectedPathology();
            Assert.Null(service.Auscultation.SelectedPathology);
        }

        [Fact]
        public void PulseClientSettersReachTheMannequin()
        {
            var client = new PulseServiceClient(Client());
            var service = program.Get<IPulseService>();
            client.CurrentPulse = new Pulse(70);
            Assert.Equal(70, client.GetCurrentPulse().Frequency);
            Assert.True(program.Mannequin.Got(CommandCreator.CreatePulseCommand(service.CurrentPulse)));
            foreach (var set in new Action[]
            {
                () => client.SetScenario(new Pulse(72)), () => client.SetFrequency(95), () => client.SetFilling(false), () => client.SetForm(FormType.Slow), () => client.SetHandsSymmetry(SymmertyHandsType.LeftHand),
                () => client.SetLegsSymmetry(SymmertyLegsType.RightLeg), client.TurnOffAll
            })
            {
                set();
                Assert.True(program.Mannequin.Got(CommandCreator.CreatePulseCommand(service.CurrentPulse)));
            }
            // An irregular rhythm goes out as a random first byte from 10 to 14.
            client.SetRhythmMode(false);
            var rest = CommandCreator.CreatePulseCommand(service.CurrentPulse).Data.Skip(1);
            Assert.True(Wait.Until(() => Enumerable.Range(10, 5).Any(rhythm => program.Mannequin.Got(
                new OutgoingHardwareCommand { Id = 14, Data = new[] { (byte)rhythm }.Concat(rest).ToArray() }, 0))));
            var pulse = client.GetCurrentPulse();
            Assert.Equal(new object[] { 95, true, false, FormType.Slow, SymmertyHandsType.LeftHand, SymmertyLegsType.RightLeg },
                new object[] { pulse.Frequency, pulse.IsNotRhythm, pulse.IsFilling, pulse.FormType, pulse.SymmertyHandsType, pulse.SymmertyLegsType });
            client.SetArterialPressureMode(true);
            client.ResetDefaults();
            Assert.Equal(CoreConfiguration.Default.Values.Pulse, client.GetCurrentPulse().Frequency);
        }

        private class NoSubscriber : ISessionSnapshotSubscriber
        {
            public void OnSnapshot(Lanlaria.Medicine.Domain.Cpr.Snapshot.CprSessionSnapshot snapshotMessage) { }
            public void OnSessionEnd() { }
        }

        [Fact]
        public void CprClientSetsTheStudentOfTheSession()
        {
            var service = program.Get<ICprMonoSessionService>();
            service.StartSession(new NoSubscriber());
            new ClientCprMonoSessionService(Client()).SetStudentId(42);
            Assert.Equal(42, service.StopSession().StudentId);
        }

        [Fact]
        public void ErrorsReachTheClientAsExceptionsAndClientsClose()
        {
            var rpc = Client();
            var client = new AuscultationServiceClient(rpc);
            // No type is chosen yet, so the service throws.
            var thrown = Assert.Throws<JsonRpcException>(() => client.GetPathologies());
            Assert.Equal(-32603, thrown.Code);
            var unknown = rpc.Call("NoSuchMethod");
            Assert.Equal(-32601, unknown.Error.Code);

            ZeroJsonRpcClientContext.CloseClient(rpc);
            Assert.Throws<KeyNotFoundException>(() => ZeroJsonRpcClientContext.CloseClient(rpc));
            var second = Client();
            host.Dispose();
            ZeroJsonRpcClientContext.CleanUp();
            Assert.Throws<KeyNotFoundException>(() => ZeroJsonRpcClientContext.CloseClient(second));
            Assert.ThrowsAny<NetMQException>(() => second.Call("GetPulsometry"));
        }

        [Fact]
        public void ACallAfterATimeoutGetsItsOwnReplyAndErrorsKeepTheirMessage()
        {
            var rpc = Client();
            rpc.Settings.RpcTimeout = 0;
            Assert.Throws<InvalidOperationException>(() => rpc.Call<Pulsometry>("GetPulsometry"));
            rpc.Settings.RpcTimeout = 5;
            // The late reply to the call before is not taken for this one's.
            Assert.Equal(-32601, rpc.Call("NoSuchMethod").Error.Code);
            Exception thrown = Assert.Throws<JsonRpcException>(() => new AuscultationServiceClient(rpc).GetPathologies());
            Assert.Equal("Set auscultation type firstly!", thrown.Message);

            // A type name in a reply, here of a type this program does not hold, is read as plain data.
            var reply = JsonRpcFormatter.ResponseDeserialize<object>(
                "{\"jsonrpc\":\"2.0\",\"result\":{\"$type\":\"Other.Pulse, Other\",\"Frequency\":70},\"id\":\"1\"}");
            Assert.Equal(70, (int)((JObject)reply.Result)["Frequency"]);
        }
    }
}
