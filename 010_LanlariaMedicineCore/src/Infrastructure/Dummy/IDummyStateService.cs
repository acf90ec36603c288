/*
 * Holds the dummy's current state, with an event that carries a DummyState value.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy;

namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    public interface IDummyStateService
    {
        event Action<DummyState> DummyStateChanged;

        DummyState CurrentDummyState { get; set; }
    }
}
