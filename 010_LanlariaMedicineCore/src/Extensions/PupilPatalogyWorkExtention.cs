/*
 * Pupil control rules, one per pathology mode. Each rule picks a driving value from the left and
 * right ratios. It calls Close when that value is at least 1 + minDeviation and Open when it is at
 * most 1 − minDeviation. Values inside that band send nothing, and sended reports whether a
 * command went out. The norm and optic nerve rules drive both pupils with one value. The
 * oculomotor rules drive only the pupil chosen by the bool they pass.
 */
using Lanlaria.Medicine.Core.Services.DummyServices.PupilServices;

namespace Lanlaria.Medicine.Core.Extensions
{
    internal static class PupilPatalogyWorkExtention
    {
        /// <summary>
        /// Uses the mean of the two ratios. Example with minDeviation 0.1: ratios 1.3 and 1.1
        /// average to 1.2, which is at least 1.1, so both pupils are closed.
        /// </summary>
        internal static void NormWork(this PupilServiceFullControl service, float leftRatio, 
            float rightRatio, out bool sended)
        {
            sended = false;
            var value = (leftRatio + rightRatio) / 2;

            if (value >= 1 + service.minDeviation)
            {
                service.Close(true, value);
                service.Close(false, value);
                sended = true;
            }
            else if (value <= 1 - service.minDeviation)
            {
                service.Open(true, value);
                service.Open(false, value);
                sended = true;
            }
        }

        /// <summary>
        /// Only leftRatio decides and rightRatio is not read; both pupils follow the left value.
        /// </summary>
        internal static void RightOptiNerveDamageWork(this PupilServiceFullControl service, float leftRatio, 
            float rightRatio, out bool sended)
        {
            sended = false;
            if (leftRatio >= 1 + service.minDeviation)
            {
                service.Close(true, leftRatio);
                service.Close(false, leftRatio);
                sended = true;
            }
            else if (leftRatio <= 1 - service.minDeviation)
            {
                service.Open(true, leftRatio);
                service.Open(false, leftRatio);
                sended = true;
            }
        }

        /// <summary>
        /// Mirror of the right-nerve rule: only rightRatio decides, and both pupils follow it.
        /// </summary>
        internal static void LeftOptiNerveDamageWork(this PupilServiceFullControl service, float leftRatio,
            float rightRatio, out bool sended)
        {
            sended = false;
            if (rightRatio >= 1 + service.minDeviation)
            {
                service.Close(true, rightRatio);
                service.Close(false, rightRatio);
                sended = true;
            }
            else if (rightRatio <= 1 - service.minDeviation)
            {
                service.Open(true, rightRatio);
                service.Open(false, rightRatio);
                sended = true;
            }
        }

        /// <summary>
        /// Uses the larger ratio and drives only the pupil selected by true. Example with
        /// minDeviation 0.1: ratios 0.8 and 1.0 give 1.0, which is inside the band, so nothing is
        /// sent even though one side is low.
        /// </summary>
        internal static void RightOculomotorNerveInjuryWork(this PupilServiceFullControl service, float leftRatio,
            float rightRatio, out bool sended)
        {
            sended = false;
            var value = System.Math.Max(leftRatio, rightRatio);
            if (value >= 1 + service.minDeviation)
            {
                service.Close(true, value);
                sended = true;
            }
            else if (value <= 1 - service.minDeviation)
            {
                service.Open(true, value);
                sended = true;
            }
        }

        /// <summary>
        /// Same selection as the right-side rule, but only the pupil selected by false is driven.
        /// </summary>
        internal static void LeftOculomotorNerveInjuryWork(this PupilServiceFullControl service, float leftRatio,
            float rightRatio, out bool sended)
        {
            sended = false;
            var value = System.Math.Max(leftRatio, rightRatio);
            if (value >= 1 + service.minDeviation)
            {
                service.Close(false, value);
                sended = true;
            }
            else if (value <= 1 - service.minDeviation)
            {
                service.Open(false, value);
                sended = true;
            }
        }
    }
}
