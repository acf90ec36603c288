/*
 * Disposable on/off control: an IsOn flag with TurnOn and TurnOff.
 */
using System;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface ISwitcherController : IDisposable
    {
        bool IsOn { get; set; }

        void TurnOff();

        void TurnOn();
    }
}
