/*
 * Publishes batches of ManekenData as read-only collections and offers a reconnect that reports
 * back through a CallbackMessage callback.
 */
using System;
using System.Collections.Generic;
using Lanlaria.Medicine.Core.Cpr;
using Lanlaria.Medicine.Domain.Cpr;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface IManekenDataProvider
    {
        event Action<IReadOnlyCollection<ManekenData>> ManekenDataReceived;

        void Recconect(Action<CallbackMessage> callback);
    }
}
