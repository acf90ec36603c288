/*
 * Disposable cyanosis control: an on/off flag, applying a cyanosis type, and resetting it.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface ICyanosisService : IDisposable
    {
        bool IsTurnedOn { get; set; }

        void SetCyanosis(CyanosisType type);

        void ResetCyanosis();
    }
}
