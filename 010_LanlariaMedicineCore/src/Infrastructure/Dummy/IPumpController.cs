/*
 * Extends the on/off switcher with a settable pump pressure and TurnedOff and TurnedOn events.
 */
using System;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IPumpController : ISwitcherController
    {
        int CurrentPressure { get; set; }

        void SetPressure(int pressure);

        event Action TurnedOff;

        event Action TurnedOn;
    }
}
