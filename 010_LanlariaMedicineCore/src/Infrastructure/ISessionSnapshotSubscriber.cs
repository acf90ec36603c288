/*
 * Receives a CPR session's snapshots and the notice that the session ended.
 */
using Lanlaria.Medicine.Domain.Cpr.Snapshot;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface ISessionSnapshotSubscriber
    {
        void OnSnapshot(CprSessionSnapshot snapshotMessage);

        void OnSessionEnd();
    }
}
