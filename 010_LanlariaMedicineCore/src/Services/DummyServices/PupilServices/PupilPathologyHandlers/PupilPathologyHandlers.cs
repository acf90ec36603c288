/*
 * Holds the static pupil handlers that EyeManagerService assigns to its handler delegate; both
 * turn one illumination sample into new pupil openings. Each clamps the readings to the configured
 * normal range and leaves the openings unchanged if both sides moved less than a fraction of that
 * range since the last handled sample. Above a side's reference level, the opening falls from 1 −
 * NormalPupilSize toward 0 at the maximum; at or below the reference, it rises from
 * NormalPupilSize toward 1 at the minimum. The healthy handler gives both eyes the smaller
 * opening, and the Unfriendly one keeps each eye's own value.
 */
using System;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Services.DummyServices.PupilServices.PupilPathologyHandlers
{
	static class PupilPathologyHandlers
	{
		/// <summary>
		/// Last handled, clamped readings, shared by both handlers and every caller; they start at
		/// 0.
		/// </summary>
		private static int lastLeftIllumination = 0, lastRightIllumination = 0;
		public static void GetChangedHealthPulils(ref double currentLeftPupilOpening,
			ref double currentRightPupilOpening, double deltaMilliseconds,
			double leftNormalIllumination, double rightNormalIllumination, Illumination illumination, EyeConfiguration configuration)
		{
			int leftIllumination = illumination.Left;
			int rightIllumination = illumination.Rigth;

			if (leftIllumination < configuration.MinLeftNormalIllumination)
				leftIllumination = configuration.MinLeftNormalIllumination;
			if (leftIllumination > configuration.MaxLeftNormalIllumination)
				leftIllumination = configuration.MaxLeftNormalIllumination;

			if (rightIllumination < configuration.MinRightNormalIllumination)
				rightIllumination = configuration.MinRightNormalIllumination;
			if (rightIllumination > configuration.MaxRightNormalIllumination)
				rightIllumination = configuration.MaxRightNormalIllumination;

			// With Min 0 and Max 200 the threshold is 20, so a sample that moves the left side by
			// 15 and the right by 10 is skipped, and the caller re-sends the openings it already
			// had.
			if (Math.Abs(lastLeftIllumination - leftIllumination) < (configuration.MaxLeftNormalIllumination - configuration.MinLeftNormalIllumination) * 0.1 && Math.Abs(lastRightIllumination - rightIllumination) < (configuration.MaxRightNormalIllumination - configuration.MinRightNormalIllumination) * 0.1)
				return;

			lastLeftIllumination = leftIllumination;
			lastRightIllumination = rightIllumination;

			double currentMinimalSizeLeft, currentMinimalSizeRight;

			// Example with Min 0, Max 200, NormalPupilSize 0.4 and reference 100: a reading of 150
			// gives 1 − (50/100 × 0.6 + 0.4) = 0.3, and 200 gives 0.
			if (leftNormalIllumination < leftIllumination)
			{
				currentMinimalSizeLeft =1 -
					((leftIllumination - leftNormalIllumination) /
					 (configuration.MaxLeftNormalIllumination - leftNormalIllumination) *
					 (1 - configuration.LeftNormalPupilSize) + configuration.LeftNormalPupilSize);
			}
			else
			{
				// Same example: a reading of 50 gives (1 − 50/100) × 0.6 + 0.4 = 0.7, a reading
				// equal to the reference gives 0.4, and 0 gives 1.
				currentMinimalSizeLeft =(1 - (leftIllumination - configuration.MinLeftNormalIllumination) / (leftNormalIllumination - configuration.MinLeftNormalIllumination)) *
					(1 - configuration.LeftNormalPupilSize) + configuration.LeftNormalPupilSize;
			}

			if (rightNormalIllumination < rightIllumination)
			{
				currentMinimalSizeRight = 1 -((rightIllumination - rightNormalIllumination) /
					(configuration.MaxRightNormalIllumination - rightNormalIllumination) *
					(1 - configuration.RightNormalPupilSize) +
					configuration.RightNormalPupilSize);
			}
			else
			{
				currentMinimalSizeRight = (1 - (rightIllumination - configuration.MinRightNormalIllumination) / (rightNormalIllumination - configuration.MinRightNormalIllumination)) *
					(1 - configuration.RightNormalPupilSize) + configuration.RightNormalPupilSize;
			}

			// Clamps to 0..1, because the reference can drift outside the configured range and
			// push the formulas past those bounds.
			if (currentMinimalSizeLeft > 1)
				currentMinimalSizeLeft = 1;
			else if (currentMinimalSizeLeft < 0)
				currentMinimalSizeLeft = 0;

			if (currentMinimalSizeRight > 1)
				currentMinimalSizeRight = 1;
			else if (currentMinimalSizeRight < 0)
				currentMinimalSizeRight = 0;

			// Both eyes take the smaller of the two values.
			if (currentMinimalSizeLeft < currentMinimalSizeRight)
			{
				currentLeftPupilOpening = currentRightPupilOpening = currentMinimalSizeLeft;
			}
			else
			{
				currentLeftPupilOpening = currentRightPupilOpening = currentMinimalSizeRight;
			}
		}

		/// <summary>
		/// Works like the healthy handler, but the skip threshold is 5% of the range, so smaller
		/// changes are handled, and each eye keeps its own opening.
		/// </summary>
		public static void GetChangedUnfriendlyPulils(ref double currentLeftPupilOpening,
			ref double currentRightPupilOpening, double deltaMilliseconds,
			double leftNormalIllumination, double rightNormalIllumination, Illumination illumination, EyeConfiguration configuration)
		{
			int leftIllumination = illumination.Left;
			int rightIllumination = illumination.Rigth;
			
			if (leftIllumination < configuration.MinLeftNormalIllumination)
				leftIllumination = configuration.MinLeftNormalIllumination;
			if (leftIllumination > configuration.MaxLeftNormalIllumination)
				leftIllumination = configuration.MaxLeftNormalIllumination;

			if (rightIllumination < configuration.MinRightNormalIllumination)
				rightIllumination = configuration.MinRightNormalIllumination;
			if (rightIllumination > configuration.MaxRightNormalIllumination)
				rightIllumination = configuration.MaxRightNormalIllumination;

			if (Math.Abs(lastLeftIllumination - leftIllumination) < (configuration.MaxLeftNormalIllumination - configuration.MinLeftNormalIllumination) * 0.05 && Math.Abs(lastRightIllumination - rightIllumination) < (configuration.MaxRightNormalIllumination - configuration.MinRightNormalIllumination) * 0.05)
				return;

			lastLeftIllumination = leftIllumination;
			lastRightIllumination = rightIllumination;

			double currentMinimalSizeLeft, currentMinimalSizeRight;

			if (leftNormalIllumination < leftIllumination)
			{
				currentMinimalSizeLeft =1 - ((leftIllumination - leftNormalIllumination) / (configuration.MaxLeftNormalIllumination - leftNormalIllumination) *
					(1 - configuration.LeftNormalPupilSize) + configuration.LeftNormalPupilSize);
			}
			else
			{
				currentMinimalSizeLeft =(1 - (leftIllumination - configuration.MinLeftNormalIllumination) / (leftNormalIllumination - configuration.MinLeftNormalIllumination)) *
					(1 - configuration.LeftNormalPupilSize) + configuration.LeftNormalPupilSize;
			}

			if (rightNormalIllumination < rightIllumination)
			{
				currentMinimalSizeRight =1 - ((rightIllumination - rightNormalIllumination) /
					(configuration.MaxRightNormalIllumination - rightNormalIllumination) *
					(1 - configuration.RightNormalPupilSize) +
					configuration.RightNormalPupilSize);
			}
			else
			{
				currentMinimalSizeRight =(1 - (rightIllumination - configuration.MinRightNormalIllumination) / (rightNormalIllumination - configuration.MinRightNormalIllumination)) *
					(1 - configuration.RightNormalPupilSize) + configuration.RightNormalPupilSize;
			}

			if (currentMinimalSizeLeft > 1)
				currentMinimalSizeLeft = 1;
			else if (currentMinimalSizeLeft < 0)
				currentMinimalSizeLeft = 0;

			if (currentMinimalSizeRight > 1)
				currentMinimalSizeRight = 1;
			else if (currentMinimalSizeRight < 0)
				currentMinimalSizeRight = 0;

			// Each eye keeps its own value, so light into one eye changes only that pupil.
			currentLeftPupilOpening = currentMinimalSizeLeft;
			currentRightPupilOpening = currentMinimalSizeRight;
		}
	}
}
