/*
 * Starts a CPR session that reports to a snapshot subscriber, takes a student id, and returns
 * SessionData when stopped.
 */
using Lanlaria.Medicine.Domain.Cpr;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface ICprMonoSessionService
    {
        void StartSession(ISessionSnapshotSubscriber subscriber);

        void SetStudentId(int studentId);

        SessionData StopSession();
    }
}
