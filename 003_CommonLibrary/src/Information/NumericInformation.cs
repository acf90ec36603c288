/*
 * Fixed reference values for the simulated patient. There are ranges for device settings and
 * displayed parameters, counts and calibration limits, and per-rhythm tables that give the
 * starting vital signs for each EEkgState. Each table is a stateless switch whose default branch
 * returns 0, 0f or false, so a state added to EEkgState but missing here reads as no signal rather
 * than failing. The range values are public static fields that can be assigned, so a runtime
 * change is seen by every later reader.
 */
using CommonLibrary.Enums;

namespace CommonLibrary.Information
{
    public class NumericInformation
    {
        /// <summary>
        /// Impulse time spans 20..40, impulse speed 80..100 and amperage 40..120. Each range is a
        /// Min/Max pair that should stay ordered; GetEnergy is a single value.
        /// </summary>
        public static int GetImpulseTimeMin = 20;
        public static int GetImpulseTimeMax = 40;
        public static int GetImpulseSpeedMin = 80;
        public static int GetImpulseSpeedMax = 100;
        public static int GetAmperageMin = 40;
        public static int GetAmperageMax = 120;
        public static int GetEnergy = 100;
       
        /// <summary>
        /// Lower bound for a displayed parameter, to be read with GetMedicalParamMaxValue. Example:
        /// Temperature spans 32..42 and LowPressure 10..100.
        /// </summary>
        public static float GetMedicalParamMinValue(EMedicalParams type)
        {
            switch (type)
            {
                case EMedicalParams.Ekg:
                    return 0;
                case EMedicalParams.CO2:
                    return 0;
                case EMedicalParams.Temperature:
                    return 32;
                case EMedicalParams.Pulse:
                    return 0;
                case EMedicalParams.UpPressure:
                    return 30;
                case EMedicalParams.LowPressure:
                    return 10;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// A type with no case gets 0 from both bounds, so its range collapses to 0..0.
        /// </summary>
        public static float GetMedicalParamMaxValue(EMedicalParams type)
        {
            switch (type)
            {
                case EMedicalParams.Ekg:
                    return 300;
                case EMedicalParams.CO2:
                    return 50;
                case EMedicalParams.Temperature:
                    return 42;
                case EMedicalParams.Pulse:
                    return 200;
                case EMedicalParams.UpPressure:
                    return 200;
                case EMedicalParams.LowPressure:
                    return 100;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Matches GetPulse for most states but differs for ABIII (38 here, 0 there), TP (300
        /// against 100) and Fibrilation (280 against 0). TP's 300 is the top of the Ekg range.
        /// </summary>
        public static int GetEkg(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 90;
                case EEkgState.Basic:
                    return 0;
                case EEkgState.ABII:
                    return 52;
                case EEkgState.ABIII:
                    return 38;
                case EEkgState.WPW:
                    return 70;
                case EEkgState.WPWAlive:
                    return 90;
                case EEkgState.TP:
                    return 300;
                case EEkgState.GTah:
                    return 195;
                case EEkgState.Asystol:
                    return 0;
                case EEkgState.Fibrilation:
                    return 280;
                case EEkgState.Death:
                    return 0;
                case EEkgState.GPTah:
                    return 180;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Normal and WPWAlive share 128, and TP and Fibrilation have the largest value in the
        /// table, 255. GTah and GPTah reuse their EKG rates, 195 and 180. Basic, Asystol and Death
        /// give 0.
        /// </summary>
        public static int GetHeartStrongth(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 128;
                case EEkgState.Basic:
                    return 0;
                case EEkgState.ABII:
                    return 110;
                case EEkgState.ABIII:
                    return 100;
                case EEkgState.WPW:
                    return 120;
                case EEkgState.WPWAlive:
                    return 128;
                case EEkgState.TP:
                    return 255;
                case EEkgState.GTah:
                    return 195;
                case EEkgState.Asystol:
                    return 0;
                case EEkgState.Fibrilation:
                    return 255;
                case EEkgState.Death:
                    return 0;
                case EEkgState.GPTah:
                    return 180;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Read together with GetLowPressure. Protocol.Start joins them as "up/low", so Normal
        /// gives "110/70". Several states give 0, which is below the UpPressure minimum of 30.
        /// </summary>
        public static int GetUpPressure(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 110;
                case EEkgState.Basic:
                    return 0;
                case EEkgState.ABII:
                    return 110;
                case EEkgState.ABIII:
                    return 0;
                case EEkgState.WPW:
                    return 100;
                case EEkgState.WPWAlive:
                    return 110;
                case EEkgState.TP:
                    return 90;
                case EEkgState.GTah:
                    return 150;
                case EEkgState.Asystol:
                    return 0;
                case EEkgState.Fibrilation:
                    return 0;
                case EEkgState.Death:
                    return 0;
                case EEkgState.GPTah:
                    return 84;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// ABIII, Fibrilation and the other no-pressure states give 0 here and in GetUpPressure,
        /// which makes "0/0" in the protocol.
        /// </summary>
        public static int GetLowPressure(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 70;
                case EEkgState.Basic:
                    return 0;
                case EEkgState.ABII:
                    return 60;
                case EEkgState.ABIII:
                    return 0;
                case EEkgState.WPW:
                    return 60;
                case EEkgState.WPWAlive:
                    return 70;
                case EEkgState.TP:
                    return 50;
                case EEkgState.GTah:
                    return 90;
                case EEkgState.Asystol:
                    return 0;
                case EEkgState.Fibrilation:
                    return 0;
                case EEkgState.Death:
                    return 0;
                case EEkgState.GPTah:
                    return 60;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Protocol.Start stores this as text. GPTah is the highest at 48, and ABIII and
        /// Fibrilation give 0.
        /// </summary>
        public static int GetBreathRate(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 16;
                case EEkgState.Basic:
                    return 0;
                case EEkgState.ABII:
                    return 26;
                case EEkgState.ABIII:
                    return 0;
                case EEkgState.WPW:
                    return 16;
                case EEkgState.WPWAlive:
                    return 16;
                case EEkgState.TP:
                    return 24;
                case EEkgState.GTah:
                    return 25;
                case EEkgState.Asystol:
                    return 0;
                case EEkgState.Fibrilation:
                    return 0;
                case EEkgState.Death:
                    return 0;
                case EEkgState.GPTah:
                    return 48;
                default:
                    return 0;
            }
        }
        
        /// <summary>
        /// True for every listed state except Normal, ABII, WPW and WPWAlive. An unlisted state
        /// gives false.
        /// </summary>
        public static bool GetCyanoz(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return false;
                case EEkgState.Basic:
                    return true;
                case EEkgState.ABII:
                    return false;
                case EEkgState.ABIII:
                    return true;
                case EEkgState.WPW:
                    return false;
                case EEkgState.WPWAlive:
                    return false;
                case EEkgState.TP:
                    return true;
                case EEkgState.GTah:
                    return true;
                case EEkgState.Asystol:
                    return true;
                case EEkgState.Fibrilation:
                    return true;
                case EEkgState.Death:
                    return true;
                case EEkgState.GPTah:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// GPTah has the largest value at 255. ABII, TP and GTah share 200, and Normal, WPW and
        /// WPWAlive share 128.
        /// </summary>
        public static int GetBreathStrongth(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 128;
                case EEkgState.Basic:
                    return 0;
                case EEkgState.ABII:
                    return 200;
                case EEkgState.ABIII:
                    return 0;
                case EEkgState.WPW:
                    return 128;
                case EEkgState.WPWAlive:
                    return 128;
                case EEkgState.TP:
                    return 200;
                case EEkgState.GTah:
                    return 200;
                case EEkgState.Asystol:
                    return 0;
                case EEkgState.Fibrilation:
                    return 0;
                case EEkgState.Death:
                    return 0;
                case EEkgState.GPTah:
                    return 255;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Every value lies inside the CO2 range of 0..50. Normal is 40 and GPTah the lowest
        /// non-zero at 22.
        /// </summary>
        public static int GetCO2(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 40;
                case EEkgState.Basic:
                    return 0;
                case EEkgState.ABII:
                    return 40;
                case EEkgState.ABIII:
                    return 0;
                case EEkgState.WPW:
                    return 40;
                case EEkgState.WPWAlive:
                    return 40;
                case EEkgState.TP:
                    return 25;
                case EEkgState.GTah:
                    return 35;
                case EEkgState.Asystol:
                    return 0;
                case EEkgState.Fibrilation:
                    return 0;
                case EEkgState.Death:
                    return 0;
                case EEkgState.GPTah:
                    return 22;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Unlike the other tables, states with no pulse still give a non-zero value, such as
        /// Asystol 94 and Death 90. Only an unlisted state gives 0.
        /// </summary>
        public static int GetOxygen(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 97;
                case EEkgState.Basic:
                    return 90;
                case EEkgState.ABII:
                    return 96;
                case EEkgState.ABIII:
                    return 94;
                case EEkgState.WPW:
                    return 96;
                case EEkgState.WPWAlive:
                    return 96;
                case EEkgState.TP:
                    return 97;
                case EEkgState.GTah:
                    return 96;
                case EEkgState.Asystol:
                    return 94;
                case EEkgState.Fibrilation:
                    return 94;
                case EEkgState.Death:
                    return 90;
                case EEkgState.GPTah:
                    return 97;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Protocol.Start formats this with the invariant culture. All values here are whole, so
        /// 90f becomes "90".
        /// </summary>
        public static float GetPulse(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 90f;
                case EEkgState.Basic:
                    return 0f;
                case EEkgState.ABII:
                    return 52f;
                case EEkgState.ABIII:
                    return 0f;
                case EEkgState.WPW:
                    return 70f;
                case EEkgState.WPWAlive:
                    return 90f;
                case EEkgState.TP:
                    return 100f;
                case EEkgState.GTah:
                    return 195f;
                case EEkgState.Asystol:
                    return 0f;
                case EEkgState.Fibrilation:
                    return 0f;
                case EEkgState.Death:
                    return 0f;
                case EEkgState.GPTah:
                    return 180f;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Every listed state lies inside the 32..42 temperature range. The default 0f falls below
        /// it, so a missing state shows up as out of range.
        /// </summary>
        public static float GetTemperature(EEkgState state)
        {
            switch (state)
            {
                case EEkgState.Normal:
                    return 36.9f;
                case EEkgState.Basic:
                    return 36.9f;
                case EEkgState.ABII:
                    return 36.9f;
                case EEkgState.ABIII:
                    return 36.9f;
                case EEkgState.WPW:
                    return 37f;
                case EEkgState.WPWAlive:
                    return 36.9f;
                case EEkgState.TP:
                    return 37.2f;
                case EEkgState.GTah:
                    return 37f;
                case EEkgState.Asystol:
                    return 35f;
                case EEkgState.Fibrilation:
                    return 35f;
                case EEkgState.Death:
                    return 35f;
                case EEkgState.GPTah:
                    return 36f;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// These counts are fixed method results, not assignable fields like the ranges above.
        /// </summary>
        public static int GetDefibrilationCount()
        {
            return 3;
        }

        public static int GetStimulatorMistakesCount()
        {
            return 2;
        }

        /// <summary>
        /// The tourniquet, massage and ventilation minimums (100, 150, 100) are below this maximum
        /// of 250. A calibration band runs from the matching minimum up to 250.
        /// </summary>
        public static int CalibrationMaxValue()
        {
            return 250;
        }

        public static int CalibrationTourniquetMinValue()
        {
            return 100;
        }

        public static int CalibrationMassageMinValue()
        {
            return 150;
        }

        public static int CalibrationVentilationMinValue()
        {
            return 100;
        }

        /// <summary>
        /// Turns a rhythm into a small code. Pairs share a code: WPW and WPWAlive give 5, and GTah
        /// and GPTah give 7. Example: GPTah gives 7.
        /// </summary>
        public static int GetEkgState(EEkgState ekgstate)
        {
            int state;

            switch (ekgstate)
            {
                case EEkgState.Normal:
                    state = 1;
                    break;
                case EEkgState.Basic:
                    state = 2;
                    break;
                case EEkgState.ABII:
                    state = 3;
                    break;
                case EEkgState.ABIII:
                    state = 4;
                    break;
                case EEkgState.WPW:
                case EEkgState.WPWAlive:
                    state = 5;
                    break;
                case EEkgState.TP:
                    state = 6;
                    break;
                case EEkgState.GTah:
                case EEkgState.GPTah:
                    state = 7;
                    break;
                case EEkgState.Fibrilation:
                    state = 8;
                    break;
                // Asystol, Death and any unlisted state give 0.
                default:
                    state = 0;
                    break;
            }

            return state;
        }
    }
}
