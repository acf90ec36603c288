/*
 * Lets a session build its snapshot with a single method call by forwarding to the
 * CprSessionSnapshot constructor.
 */
using Lanlaria.Medicine.Domain.Cpr.Session;

namespace Lanlaria.Medicine.Domain.Cpr.Snapshot
{
    public static class SessionExtentions
    {
        public static CprSessionSnapshot BuildSnapshot(this CprSession session, Configuration configuration)
        {
            return new CprSessionSnapshot(session, configuration);
        }
    }
}
