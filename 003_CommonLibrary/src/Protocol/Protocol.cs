/*
 * Header of a session record. Start stores the start time, picks the scenario title from
 * TextInformation, and turns the rhythm's starting vitals from NumericInformation into strings.
 */
using System;
using System.Globalization;
using CommonLibrary.Enums;
using CommonLibrary.Information;

namespace CommonLibrary.Protocol
{
    public class Protocol
    {
        public string Scenario { get; set; }
        public DateTime StartTime { get; set; }
        public string Breath { get; set; }
        public string Pulse { get; set; }
        public string Pressure { get; set; }
      
        public void Start(DateTime startTime, EScenario scenario, EEkgState ekgState)
        {
            StartTime = startTime;
            // The scenario and the rhythm are passed separately, so the title and the vitals each
            // come from their own argument.
            switch (scenario)
            {
                case EScenario.HealthyBasic:
                    Scenario = TextInformation.BasicReanimation;
                    break;
                case EScenario.ABII:
                    Scenario = TextInformation.FullReanimationABII;
                    break;
                case EScenario.ABIII:
                    Scenario = TextInformation.FullReanimationABIII;
                    break;
                case EScenario.WPW:
                    Scenario = TextInformation.FullReanimationWPW;
                    break;
                case EScenario.TP:
                    Scenario = TextInformation.FullReanimationTP;
                    break;
                case EScenario.Fibril:
                    Scenario = TextInformation.FullReanimationFibril;
                    break;
                case EScenario.GPTah:
                    Scenario = TextInformation.FullReanimationGTah;
                    break;
                // Any scenario without a case gets TextInformation.NoScenarioName.
                default:
                    Scenario = TextInformation.NoScenarioName;
                    break;
            }
            Breath = NumericInformation.GetBreathRate(ekgState).ToString();
            // The invariant culture keeps the decimal point the same on any locale, so 90f gives
            // "90".
            Pulse = NumericInformation.GetPulse(ekgState).ToString(CultureInfo.InvariantCulture);
            // Example: Normal gives "110/70", and Fibrilation gives "0/0".
            Pressure = NumericInformation.GetUpPressure(ekgState) + "/" + NumericInformation.GetLowPressure(ekgState);
        }
    }
}
