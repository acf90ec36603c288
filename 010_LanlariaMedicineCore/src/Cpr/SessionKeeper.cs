/*
 * Holds one private SaveSession method that takes a CprSession and has no statements.
 */
using Lanlaria.Medicine.Domain.Cpr.Session;

namespace Lanlaria.Medicine.Core.Cpr
{
    public class SessionKeeper
    {
        private void SaveSession(CprSession session)
        {
        }
    }
}
