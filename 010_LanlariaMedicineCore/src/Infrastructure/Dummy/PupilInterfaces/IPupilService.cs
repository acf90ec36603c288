/*
 * Disposable pupil control: close, open, manual mode on and off, and applying a pupil pathology
 * type.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces
{
    public interface IPupilService : IDisposable
    {
        void Close();

        void Open();

        void SetManualMode();

        void ResetManualMode();

        void SetPathology(PupilPathologyType pupilPathology);
    }
}
