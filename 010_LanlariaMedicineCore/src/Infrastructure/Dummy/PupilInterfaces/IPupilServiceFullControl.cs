/*
 * Narrower disposable pupil interface with only pathology selection and manual mode switching,
 * without open and close.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces
{
    public interface IPupilServiceFullControl : IDisposable
    {
        void SetPathology(PupilPathologyType pupilPathology);
        void SetManualMode();

        void ResetManualMode();
    }
}
