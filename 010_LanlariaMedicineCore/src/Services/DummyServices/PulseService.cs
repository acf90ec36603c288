/*
 * Turns the dummy's hand voltage readings into on/off states for six motors and forwards pulse
 * settings made over JSON-RPC. After each reading and each change it queues a pulse command
 * carrying the whole CurrentPulse. The first reading becomes the baseline for both hands, and
 * later readings are measured against it. Arterial-pressure mode only changes how the next
 * readings set the motors and sends nothing itself; ResetDefaults clears that mode but keeps the
 * baseline.
 */
using System.Collections.Generic;
using System;
using AustinHarris.JsonRpc;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pulse.Enums;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    /// <summary>
    /// Класс работает напрямую с моторчиками сумка
    /// </summary>
    public class PulseService : IPulseService, IDisposable
    {
        private readonly IDummyDataProvider dataProvider;

        public Pulse CurrentPulse { get; set; }=  new Pulse(CoreConfiguration.Default.Values.Pulse);

        private long? leftHandInitValue = null;
        private long? rightHandInitValue = null;
        private bool isArterialPressureMode = false;

        public PulseService(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
            this.dataProvider.PulseVoltageReceived += DataProviderOnPulseVoltageReceived;

            ResetDefaults();
        }

        private void DataProviderOnPulseVoltageReceived(PulseVoltage pulseVoltage)
        {
            // Both baselines come from the same first reading and are never cleared in this class,
            // so every later reading is measured against it.
            if (!leftHandInitValue.HasValue || !rightHandInitValue.HasValue)
            {
                leftHandInitValue = pulseVoltage.LeftHandValue;
                rightHandInitValue = pulseVoltage.RightHandValue;
            }

            // The offset from the baseline is scaled by 2 * 50 / 8388607. A left-hand reading
            // 83886 above its baseline gives about 1.0, which is then compared with the configured
            // left-hand threshold.
            var leftHandVoltage = (double)(pulseVoltage.LeftHandValue - leftHandInitValue) / 8388607 * 2 * 50;
            var rigthHandVoltage = (double)(pulseVoltage.RightHandValue - rightHandInitValue) / 8388607 * 2 * 50;

            List<bool> motorStates;

            if (isArterialPressureMode)
            {

                // In arterial-pressure mode the third motor is held off and only the left-hand
                // voltage is used. Otherwise the third motor follows the right hand and the fourth
                // follows the left, each on while its voltage is below its threshold, and the
                // others stay on.
                motorStates = new List<bool> { true, true, false, leftHandVoltage < DummyConfiguration.Default.LeftHandVoltage, true, true };
            }
            else
            {
                motorStates = new List<bool> { true, true, rigthHandVoltage < DummyConfiguration.Default.RightHandVoltage, leftHandVoltage < DummyConfiguration.Default.LeftHandVoltage, true, true };
            }

            CurrentPulse.SetMotorState(motorStates);

            DataExchange();
        }

        [JsonRpcMethod] public void SetRhythmMode(bool isRhythm)
        {
            CurrentPulse.IsNotRhythm = !isRhythm;
            DataExchange();
        }

        [JsonRpcMethod] public void SetFrequency(int frequency)
        {
            // Frequencies below 1 are stored as 1, so 0 and -5 both send a frequency of 1.
            if (frequency < 1)
            {
                CurrentPulse.Frequency = 1;
                DataExchange();
                return;
            }
            CurrentPulse.Frequency = frequency;
            DataExchange();
        }

        [JsonRpcMethod] public void SetFilling(bool isFiling)
        {
            CurrentPulse.IsFilling = isFiling;
            DataExchange();
        }

        [JsonRpcMethod] public void SetScenario(Pulse pulse)
        {
            CurrentPulse = pulse;
            DataExchange();
        }

        [JsonRpcMethod] public void TurnOffAll()
        {
            // All six motors are switched off, but the next voltage reading sets them again from
            // the voltages.
            CurrentPulse.SetMotorState(new List<bool> {false, false, false, false, false, false});
            DataExchange();
        }

        [JsonRpcMethod] public void SetForm(FormType formType)
        {
            CurrentPulse.FormType = formType;
            DataExchange();
        }

        [JsonRpcMethod] public void SetHandsSymmetry(SymmertyHandsType symmertyHandsType)
        {
            CurrentPulse.SymmertyHandsType = symmertyHandsType;
            DataExchange();
        }

        [JsonRpcMethod] public void SetLegsSymmetry(SymmertyLegsType symmertyLegsType)
        {
            CurrentPulse.SymmertyLegsType = symmertyLegsType;
            DataExchange();
        }

        [JsonRpcMethod] public void ResetDefaults()
        {
            CurrentPulse = new Pulse(CoreConfiguration.Default.Values.Pulse);
            isArterialPressureMode = false;
            DataExchange();
        }

        [JsonRpcMethod] public void SetArterialPressureMode(bool value)
        {
            isArterialPressureMode = value;
        }

        [JsonRpcMethod]
        public Pulse GetCurrentPulse()
        {
            return CurrentPulse;
        }


        private void DataExchange()
        {
            dataProvider.AddCommand(CommandCreator.CreatePulseCommand(CurrentPulse));
        }

        public void Dispose()
        {
            dataProvider.PulseVoltageReceived -= DataProviderOnPulseVoltageReceived;
        }
    }
}
