/*
 * Drives the eyes: blinking, applying a pupil pathology, blocking rebuilding, toggling manual
 * mode, and opening or closing.
 */
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface IEyeManager
    {
        bool IsManualMode { get; }

        /// <summary>
        /// The optional object parameter matches the TimerCallback shape, so the method can be
        /// passed as one.
        /// </summary>
        void ToBlink(object state = null);

        void SetPatalogy(PupilPathologyType pupilPathology);

        void BlockRebuilding(bool isBlock);

        void SetManualMode(bool isManual);

        void CloseEye();

        void OpenEye();
    }
}
