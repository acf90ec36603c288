/*
 * Pairs a connection status with a flag per maneken that is true when that maneken's Id is
 * non-zero. Failed carries no data. Reconnected carries the current collection.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Domain.Cpr;

namespace Lanlaria.Medicine.Core.Cpr
{
    public class CallbackMessage
    {
        public ConnectionStatus Type { get; }

        public Dictionary<int, bool> State { get; }

        public CallbackMessage(ConnectionStatus type, IReadOnlyCollection<ManekenData> state)
        {
            Type = type;
            // The key selector pre-increments, so entries are numbered from 1 (three items give
            // keys 1, 2, 3). A null collection yields an empty dictionary.
            var i = 0;
            State = state?.ToDictionary(manekenData => ++i, manekenData => manekenData.Id != 0) ??
                    new Dictionary<int, bool>();
        }

        public static CallbackMessage Failed()
        {
            return new CallbackMessage(ConnectionStatus.Failed, null);
        }

        public static CallbackMessage Reconnected(IReadOnlyCollection<ManekenData> state)
        {
            return new CallbackMessage(ConnectionStatus.Reconnected, state);
        }

        public enum ConnectionStatus
        {
            Reconnected = 0,

            Failed = 1,
        }
    }
}
