/*
 * Gathers the values a defibrillator display shows into one SendDefibrillatorData record, pushes
 * that record to the device every 500 ms, and routes packets coming back from the device to two
 * events. The New* setters and the dummy-state handler write fields of the shared record from the
 * callers' threads. The background loop reads the same field on each pass, so it sends whatever
 * record the field holds at that moment. StartDefibrillatorWork launches the loop and subscribes
 * to incoming data; StopDefibrillatorWork unsubscribes and cancels the loop.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Defibrillator;
using Lanlaria.Medicine.Domain.Dummy;

namespace Lanlaria.Medicine.Core.Services
{
    public class DefibrillatorService : IDefibrillatorService
    {
        public event Action<DefibrillatorData, SendDefibrillatorData> Impulse;
        public event Action<DefibrillatorData> NewRecived;

        private readonly IDefibrillatorDataProvider dataProvider;
        private readonly IDummyDataProvider dummyDataProvider;

        private SendDefibrillatorData sendDefibrillatorData = new SendDefibrillatorData();
        private bool isSended = false;

        private bool played;

        private System.Threading.CancellationTokenSource TokenSource;

        public DefibrillatorService(IDefibrillatorDataProvider dataProvider, IDummyDataProvider dummyDataProvider)
        {
            this.dataProvider = dataProvider;
            this.dummyDataProvider = dummyDataProvider;
            // This subscription lasts for the service's lifetime, so dummy state changes update
            // the record even while the send loop is stopped.
            this.dummyDataProvider.DummyStateChanged += DummyDataProviderOnDummyStateChanged;
        }

        private bool passImpulse = false;

        public void DummyDataProviderOnDummyStateChanged(DummyState dummyState)
        {
            // The cuff flag is set true on every dummy update, whatever the dummy reports, while
            // the pulse oximeter flag follows the dummy. Electrodes read OnFront if any ECG dot is
            // false, and ToChest only when all dots are true or the list is empty. For dots true,
            // false, true, Any finds the false one and picks OnFront.
            sendDefibrillatorData.IsManjetOn = true;
            sendDefibrillatorData.IsPulsocsimetrOn = dummyState.PulsecsimetrAttached;
            sendDefibrillatorData.EcgElectrodes = dummyState.EcgDots.Any(b => !b) ? EcgElectrodeStates.OnFront : EcgElectrodeStates.ToChest;
        }

        public void StartDefibrillatorWork()
        {
            // The token source is created before the loop starts, and the loop keeps its own
            // token, so a later Start cannot revive a loop that Stop cancelled.
            TokenSource = new System.Threading.CancellationTokenSource();
            var token = TokenSource.Token;

            Task.Run(() => Send(token));
            // The record is replaced after the loop is launched. The new record is still sent,
            // because Send reads the field on every pass rather than holding the old instance.
            sendDefibrillatorData = new SendDefibrillatorData();
            dataProvider.NewData += DataProviderOnNewData;
            played = true;
        }
        
        public void StopDefibrillatorWork()
        {
            dataProvider.NewData -= DataProviderOnNewData;
            played = false;
            // The loop sees the cancel only at the top of its next pass, so one more send can
            // follow Stop. The null check lets Stop run before any Start.
            TokenSource?.Cancel();

        }
        public void NewPatientState(DefibrillatorPatientStates patientStates)
        {
            sendDefibrillatorData.DefibrillatorPatientStates = patientStates;
        }

        public void NewEcg(int ecg)
        {
            sendDefibrillatorData.Ecg = ecg;
        }

        public void NewSystolic(int systolic)
        {
            sendDefibrillatorData.Systolic = systolic;
        }

        public void NewDiastolic(int diastolic)
        {
            sendDefibrillatorData.Diastolic = diastolic;
        }

        public void NewVarietyEkgStates(CommonLibrary.Enums.EEkgState varietyEkgState)
        {
            sendDefibrillatorData.VarietyEkgStates = varietyEkgState;
        }

        public void NewPulse(int pulse)
        {
            sendDefibrillatorData.Pulse = pulse;
        }

        public void NewSpO2(double spO2)
        {
            sendDefibrillatorData.SpO2 = spO2;
        }

        public void NewManjet(bool value)
        {
            sendDefibrillatorData.IsManjetOn = value;
        }

        public void NewPulsocsimetr(bool value)
        {
            sendDefibrillatorData.IsPulsocsimetrOn = value;
        }

        public void NewEcgElectrodes(EcgElectrodeStates ecgElectrodeState)
        {
            sendDefibrillatorData.EcgElectrodes = ecgElectrodeState;
        }


        /// <summary>
        /// An incoming packet with the impulse flag raises only Impulse, with the data sent back.
        /// Any other packet raises only NewRecived.
        /// </summary>
        private void DataProviderOnNewData(DefibrillatorData defibrillatorData)
        {
            if (defibrillatorData.Impulse)
            {
                Impulse?.Invoke(defibrillatorData, sendDefibrillatorData);
            }
            else
            {
                NewRecived?.Invoke(defibrillatorData);
            }
        }

        private void Send(System.Threading.CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // Each pass waits first and then sends, so the first packet leaves about 500 ms
                // after Start. A failed send is written to standard error and the loop goes on to
                // its next pass.
                Task.Delay(TimeSpan.FromMilliseconds(500)).Wait();
                try
                {
                    dataProvider.Send(sendDefibrillatorData);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }
    }
}
