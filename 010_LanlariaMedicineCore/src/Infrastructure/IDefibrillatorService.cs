/*
 * Defibrillator contract: start and stop its work, and feed it readings one call at a time, such
 * as patient state, ECG, systolic and diastolic pressure, EKG state, pulse, SpO2, cuff and pulse
 * oximeter flags and electrode state, plus dummy state changes.
 */
using System;
using Lanlaria.Medicine.Domain.Defibrillator;
using Lanlaria.Medicine.Domain.Dummy;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface IDefibrillatorService
    {
        /// <summary>
        /// Impulse carries both a DefibrillatorData and a SendDefibrillatorData, while NewRecived
        /// carries only DefibrillatorData.
        /// </summary>
        event Action<DefibrillatorData, SendDefibrillatorData> Impulse;
        event Action<DefibrillatorData> NewRecived;

        void StartDefibrillatorWork();

        void StopDefibrillatorWork();

        void DummyDataProviderOnDummyStateChanged(DummyState dummyState);

        void NewPatientState(DefibrillatorPatientStates patientStates);

        void NewEcg(int ecg);

        void NewSystolic(int systolic);

        void NewDiastolic(int diastolic);

        void NewVarietyEkgStates(CommonLibrary.Enums.EEkgState varietyEkgState);

        void NewPulse(int pulse);

        void NewSpO2(double spO2);

        void NewManjet(bool value);

        void NewPulsocsimetr(bool value);

        void NewEcgElectrodes(EcgElectrodeStates ecgElectrodeState);
    }
}
