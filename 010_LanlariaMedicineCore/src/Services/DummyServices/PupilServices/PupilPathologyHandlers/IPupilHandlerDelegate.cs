/*
 * Signature for pupil pathology handlers, which update the left and right pupil openings in place
 * through ref parameters. Each call gets the elapsed milliseconds, each eye's normal illumination,
 * the current Illumination and the EyeConfiguration.
 */
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Domain.Dummy.Pupils;

namespace Lanlaria.Medicine.Core.Services.DummyServices.PupilServices.PupilPathologyHandlers
{
    internal delegate void PupilHandlerDelegate(ref double currentLeftPupilOpening, ref double currentRightPupilOpening, double deltaMilliseconds,
            double leftNormalIllumination, double rightNormalIllumination,
            Illumination illumination, EyeConfiguration configuration);
}
