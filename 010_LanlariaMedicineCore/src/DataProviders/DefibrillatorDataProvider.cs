/*
 * Exchanges fixed-layout frames with a defibrillator over a TCP listener. Send packs patient type,
 * ECG value, blood pressure, rhythm code, pulse, electrode state, SpO2 and two on/off flags into a
 * 13-byte frame that starts with 0xCC. Incoming frames that start with 0xCC and hold at least 12
 * bytes are unpacked into a DefibrillatorData, kept as the latest reading and raised through
 * NewData. The same start byte marks both directions.
 */
using System;
using System.Linq;
using CommonLibrary.Enums;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Defibrillator;
using Drabevex.Medicine.Network.Abstractions;

namespace Lanlaria.Medicine.Core.DataProviders
{
    public class DefibrillatorDataProvider : IDefibrillatorDataProvider
    {
        public event Action<DefibrillatorData> NewData;

        public void Send(SendDefibrillatorData sendDefibrillatorData)
        {
            var defibrillatorPatientState = sendDefibrillatorData.DefibrillatorPatientStates;

            var data = new byte[13];
            data[0] = StartedReceiveByte;
            // Adult maps to 0, Child to 1, Infant to 2, and any other patient state to 3.
            data[1] = defibrillatorPatientState == DefibrillatorPatientStates.Adult ? (byte)0 : defibrillatorPatientState == DefibrillatorPatientStates.Child
                ? (byte)1
                : defibrillatorPatientState == DefibrillatorPatientStates.Infant
                    ? (byte)2
                    : (byte)3;
            // The ECG value goes in as a 16-bit short in the machine's byte order and fills
            // data[2] and data[3].
            var bytes = BitConverter.GetBytes((short)sendDefibrillatorData.Ecg);
            var ecg = new byte[2];
            bytes.CopyTo(ecg, 0);
            data[2] = ecg[0];
            data[3] = ecg[1];
            data[4] = (byte)sendDefibrillatorData.Systolic;
            data[5] = (byte)sendDefibrillatorData.Diastolic;
            // Several rhythms share a code: all three sinus rhythms send 0x00, Badigeminia and
            // Trigymia both send 0x05, and Fibrillation and ParoxysmalSupraventricularTachycardia
            // both send 0x07. A rhythm that is not listed throws before anything is sent.
            switch (sendDefibrillatorData.VarietyEkgStates)
            {
                case EEkgState.FibrillationPredsercovayaForm:
                    data[6] = 0x01; //01
                    break;
                case EEkgState.Flutter:
                    data[6] = 0x02; //02
                    break;
                case EEkgState.ParoxysmalTachycardia:
                    data[6] = 0x0C; //0x0C
                    break;
                case EEkgState.ExtrasystoleOnTheGround:
                    data[6] = 0x03; //03
                    break;
                case EEkgState.MultifocalExtrasystole:
                    data[6] = 0x04; //04
                    break;
                case EEkgState.Badigeminia:
                    data[6] = 0x05; //05
                    break;
                case EEkgState.Trigymia:
                    data[6] = 0x05; //05
                    break;
                case EEkgState.ParoxysmalVentricularTachycardia:
                    data[6] = 0x06; //06
                    break;
                case EEkgState.Fibrillation:
                    data[6] = 0x07; //07
                    break;
                case EEkgState.AsystoleOfTheVentricles:
                    data[6] = 0x08; //08
                    break;
                case EEkgState.SinusRhythmNormal:
                    data[6] = 0x00; //00
                    break;
                case EEkgState.SinusTachycardia:
                    data[6] = 0x00; //00
                    break;
                case EEkgState.SinusBradycardia:
                    data[6] = 0x00; //00
                    break;
                case EEkgState.ParoxysmalSupraventricularTachycardia:
                    data[6] = 0x07; //07
                    break;
                case EEkgState.ParoxysmalAtrialTachycardia:
                    data[6] = 0x09; //0x09
                    break;
                case EEkgState.ParoxysmalNodalTachycardia:
                    data[6] = 0x0A; //0x0A
                    break;
                case EEkgState.ParoxysmalTachycardia2:
                    data[6] = 0x0B; //0x0B
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Pulse is clamped rather than cut to its low byte: 300 is logged as an error and sent
            // as 255.
            if (sendDefibrillatorData.Pulse > byte.MaxValue)
            {
                Console.Error.WriteLine("Pulse should not be more than 255");
                data[7] = byte.MaxValue;
            }
            else
            {
                data[7] = (byte)sendDefibrillatorData.Pulse;
            }
            // Normal maps to 0, WithoutLe to 1, and every other electrode state to 2.
            data[8] = sendDefibrillatorData.EcgElectrodes == EcgElectrodeStates.Normal ? (byte)0 : sendDefibrillatorData.EcgElectrodes == EcgElectrodeStates.WithoutLe ? (byte)1 : (byte)2;
            data[9] = (byte)(int)sendDefibrillatorData.SpO2;
            data[10] = sendDefibrillatorData.IsManjetOn ? (byte)1 : (byte)0;
            data[11] = sendDefibrillatorData.IsPulsocsimetrOn ? (byte)1 : (byte)0;
            // The last byte is always sent as zero.
            data[12] = 0;

            hardwareListener.Send(data);
        }

        public DefibrillatorDataProvider(ITcpDataListener hardwareListener)
        {
            this.hardwareListener = hardwareListener;

            // Registers the handler with the listener, so each received byte array is parsed
            // below.
            this.hardwareListener.DataReceived(HardwareAdapterOnRecieved);
        }

        private void HardwareAdapterOnRecieved(byte[] bytes)
        {
            // The checks run in order: empty, wrong start byte, then too short. Each failure
            // writes to stderr and drops the frame. Frames longer than 12 bytes pass, and their
            // extra bytes are ignored.
            if (!bytes.Any())
            {
                Console.Error.WriteLine("Defibrillator bytes count == 0");
                return;
            }
            if (bytes[0] != StartedReceiveByte)
            {
                Console.Error.WriteLine("Defibrillator first byte not equal StartedReceiveByte");
                return;
            }
            if (bytes.Length < ReceivedMessageLength)
            {
                Console.Error.WriteLine("Defibrillator bytes count less than " + ReceivedMessageLength);
                return;
            }

            // Each flag is true only when its byte is exactly 1; any other value reads as false.
            var isCharging = bytes[1] == 1;
            var isCharged = bytes[2] == 1;
            var signalOfTheDefibrillatorCharge = bytes[3] == 1;
            var isShockButtonPressed = bytes[4] == 1;
            var isShockButtonDisabled = bytes[5] == 1;
            // 0 means Off, 1 means Defibrillation, and any other value means Cpr.
            var defibrillatorState = bytes[6] == 0 ? DefibrillatorStates.Off : bytes[6] == 1 ? DefibrillatorStates.Defibrillation : DefibrillatorStates.Cpr;
            var ordinaryVoltage = bytes[7];
            var isShockButtonFuse = bytes[8] == 1;
            var bioCurrent = bytes[9];
            var batteryLevelBte = bytes[10];
            var batteryLevelFromFloor = bytes[11];

            // The reading replaces the stored one before subscribers are told, so the field holds
            // the last accepted frame, or the default value until one arrives.
            defibrillatorData = new DefibrillatorData(isCharging, isCharged, signalOfTheDefibrillatorCharge, isShockButtonPressed, isShockButtonDisabled
                , defibrillatorState, ordinaryVoltage, isShockButtonFuse, bioCurrent, batteryLevelBte, batteryLevelFromFloor);

            NewData?.Invoke(defibrillatorData);
        }

        private DefibrillatorData defibrillatorData = new DefibrillatorData();

        private const byte StartedReceiveByte = 0xCC;
        /// <summary>
        /// This is the minimum length of an incoming frame, start byte included, because bytes 0 to
        /// 11 are read.
        /// </summary>
        private const int ReceivedMessageLength = 12;
        private readonly ITcpDataListener hardwareListener;
    }
}
