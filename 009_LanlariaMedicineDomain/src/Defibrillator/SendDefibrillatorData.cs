/*
 * Mutable set of patient values with defaults of resuscitation state, ECG 100, pressure 120/80,
 * pulse 80 and all ECG electrodes. VarietyEkgStates, SpO2 and the two flags start at their type
 * defaults. The parameterless constructor keeps these defaults.
 */
using CommonLibrary.Enums;

namespace Lanlaria.Medicine.Domain.Defibrillator
{
  public class SendDefibrillatorData
  {
    public DefibrillatorPatientStates DefibrillatorPatientStates { get; set; }
      = DefibrillatorPatientStates.Resuscitation;

    public int Ecg { get; set; } = 100;
    public int Systolic { get; set; } = 120;
    public int Diastolic { get; set; } = 80;
    public EEkgState VarietyEkgStates { get; set; }
    public int Pulse { get; set; } = 80;
    public EcgElectrodeStates EcgElectrodes { get; set; } = EcgElectrodeStates.All;
    public double SpO2 { get; set; }
    public bool IsManjetOn { get; set; }
    public bool IsPulsocsimetrOn { get; set; }

    /// <summary>
    /// Stores every argument as given, without range checks, replacing all the defaults above.
    /// </summary>
    public SendDefibrillatorData(DefibrillatorPatientStates defibrillatorPatientStates, 
      int ecg,
      int systolic,
      int diastolic,
      EEkgState varietyEkgStates,
      int pulse,
      EcgElectrodeStates ecgElectrodes,
      double spO2,
      bool isManjetOn,
      bool isPulsocsimetrOn)
    {
      DefibrillatorPatientStates = defibrillatorPatientStates;
      Ecg = ecg;
      Systolic = systolic;
      Diastolic = diastolic;
      VarietyEkgStates = varietyEkgStates;
      Pulse = pulse;
      EcgElectrodes = ecgElectrodes;
      SpO2 = spO2;
      IsManjetOn = isManjetOn;
      IsPulsocsimetrOn = isPulsocsimetrOn;
    }

    public SendDefibrillatorData() { }
  }
}
