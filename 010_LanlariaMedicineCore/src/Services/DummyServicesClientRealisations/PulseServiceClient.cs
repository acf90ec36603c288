/*
 * Thin JSON-RPC proxy for the pulse service. Every operation calls the remote method whose name
 * nameof gives, passes its arguments and hands the response to ProcessResponce; nothing is cached.
 * CurrentPulse makes a remote round trip both ways: reading calls GetCurrentPulse and writing
 * calls SetScenario.
 */
using System;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pulse.Enums;
using RobotPatient.Common;
using ZeroJsonRpcClient.Clients;
using ZeroJsonRpcClient.Data;

namespace Lanlaria.Medicine.Core.Services.DummyServicesClientRealisations
{
    public class PulseServiceClient : ClientServiceBase, IPulseService, IDisposable
    {
        private readonly IJsonRpcClient jsonRpcClient;

        public PulseServiceClient(IJsonRpcClient jsonRpcClient)
        {
            this.jsonRpcClient = jsonRpcClient;
        }

        public void SetRhythmMode(bool isRhythm)
        {
            
            var response = jsonRpcClient.Call(nameof(SetRhythmMode), isRhythm);

            ProcessResponce(response);
        }

        public void SetFrequency(int frequency)
        {
           
            var response = jsonRpcClient.Call(nameof(SetFrequency), frequency);

            ProcessResponce(response);
        }

        public void SetForm(FormType formType)
        {
            
            var response = jsonRpcClient.Call(nameof(SetForm), formType);

            ProcessResponce(response);
        }

        public void SetHandsSymmetry(SymmertyHandsType symmertyHandsType)
        {

            var response = jsonRpcClient.Call( 
                nameof(SetHandsSymmetry),
                symmertyHandsType
            );

            ProcessResponce(response);
        }

        public void SetLegsSymmetry(SymmertyLegsType symmertyLegsType)
        {
           
            var response = jsonRpcClient.Call(nameof(SetLegsSymmetry), symmertyLegsType);
  
            ProcessResponce(response);
        }

        public void SetFilling(bool value)
        {
           
            var response = jsonRpcClient.Call(nameof(SetFilling), value);

            ProcessResponce(response);
        }

        /// <summary>
        /// The CurrentPulse setter uses this same call; only the setter rejects null before
        /// sending.
        /// </summary>
        public void SetScenario(Pulse pulse)
        {
            
            var response = jsonRpcClient.Call(nameof(SetScenario), pulse);

            ProcessResponce(response);
        }

        public void TurnOffAll()
        {
            
            var response = jsonRpcClient.Call(nameof(TurnOffAll));

            ProcessResponce(response);
        }

        public void ResetDefaults()
        {
            
            var response = jsonRpcClient.Call(nameof(ResetDefaults));

            ProcessResponce(response);
        }

        public void SetArterialPressureMode(bool value)
        {
           
            var response = jsonRpcClient.Call(nameof(SetArterialPressureMode), value);

            ProcessResponce(response);
        }

        /// <summary>
        /// Each read is a fresh RPC, so reading twice can return different objects. Editing a
        /// returned Pulse changes nothing remotely until it is assigned back.
        /// </summary>
        public Pulse CurrentPulse {
            get => this.GetCurrentPulse();
            // Null throws ArgumentNullException before any RPC is made.
            set => SetScenario(value ?? throw new ArgumentNullException(nameof(value)));
        }

        public Pulse GetCurrentPulse()
        {
            
            var response = jsonRpcClient.Call<Pulse>(nameof(GetCurrentPulse));

            ProcessResponce(response);

            return response.Result;
        }

        /// <summary>
        /// Releases nothing; the injected IJsonRpcClient is not disposed here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
