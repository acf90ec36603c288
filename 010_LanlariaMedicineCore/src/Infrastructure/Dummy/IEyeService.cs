/*
 * Disposable eye control: close, open, and entering or leaving manual mode.
 */
using System;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IEyeService : IDisposable
    {
        void Close();

        void Open();

        void SetManualMode();

        void ResetManualMode();
    }
}
