/*
 * Starts CPR sessions by session id for a string-keyed dictionary of students, reporting to a
 * snapshot subscriber, optionally with a time in milliseconds, and stops all sessions together.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Core.Cpr;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface ICprSessionService
    {
        void StartSession(string sessionId, IReadOnlyDictionary<string, Student> studentManekenDictionary, ISessionSnapshotSubscriber subscriber);

        void StartSessionWithTime(string sessionId, IReadOnlyDictionary<string, Student> studentManekenDictionary, ISessionSnapshotSubscriber subscriber, int timeMilliseconds);

        void StopAllSessions();
    }
}
