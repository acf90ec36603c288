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
    /// <summary>
    /// Thin forwarding client that keeps no local state. Each method sends the remote method named
    /// after itself, with its arguments unchanged.
    /// </summary>
    public class PulseServiceClient : ClientServiceBase, IPulseService, IDisposable
    {
        private readonly IJsonRpcClient jsonRpcClient;

        public PulseServiceClient(IJsonRpcClient jsonRpcClient)
        {
            this.jsonRpcClient = jsonRpcClient;
        }

        public void SetRhythmMode(bool isRhythm)
        {
            
            var t = jsonRpcClient.Call(nameof(SetRhythmMode), isRhythm);

            ProcessResponce(t);
        }

        public void SetFrequency(int frequency)
        {
           
            var t = jsonRpcClient.Call(nameof(SetFrequency), frequency);

            ProcessResponce(t);
        }

        public void SetForm(FormType formType)
        {
            
            var t = jsonRpcClient.Call(nameof(SetForm), formType);

            ProcessResponce(t);
        }

        public void SetHandsSymmetry(SymmertyHandsType symmertyHandsType)
        {

            var t = jsonRpcClient.Call( 
                nameof(SetHandsSymmetry),
                symmertyHandsType
            );

            ProcessResponce(t);
        }

        public void SetLegsSymmetry(SymmertyLegsType symmertyLegsType)
        {
           
            var t = jsonRpcClient.Call(nameof(SetLegsSymmetry), symmertyLegsType);
  
            ProcessResponce(t);
        }

        public void SetFilling(bool value)
        {
           
            var t = jsonRpcClient.Call(nameof(SetFilling), value);

            ProcessResponce(t);
        }

        public void SetScenario(Pulse pulse)
        {
            
            var t = jsonRpcClient.Call(nameof(SetScenario), pulse);

            ProcessResponce(t);
        }

        public void TurnOffAll()
        {
            
            var t = jsonRpcClient.Call(nameof(TurnOffAll));

            ProcessResponce(t);
        }

        public void ResetDefaults()
        {
            
            var t = jsonRpcClient.Call(nameof(ResetDefaults));

            ProcessResponce(t);
        }

        public void SetArterialPressureMode(bool value)
        {
           
            var t = jsonRpcClient.Call(nameof(SetArterialPressureMode), value);

            ProcessResponce(t);
        }

        public Pulse CurrentPulse {
            get => this.GetCurrentPulse();
            set => SetScenario(value ?? throw new ArgumentNullException(nameof(value)));
        }

        /// <summary>
        /// Every read, including through CurrentPulse, is a remote round trip.
        /// </summary>
        public Pulse GetCurrentPulse()
        {
            
            var t = jsonRpcClient.Call<Pulse>(nameof(GetCurrentPulse));

            ProcessResponce(t);

            return t.Result;
        }

        /// <summary>
        /// This class holds nothing to release. The IJsonRpcClient is passed in from outside and is
        /// not disposed here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
