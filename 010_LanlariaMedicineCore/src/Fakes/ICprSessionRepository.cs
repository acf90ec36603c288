using Lanlaria.Medicine.Domain.Cpr.Session;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanlaria.Medicine.Core.Fakes
{
    /// <summary>
    /// A session is identified by the pair of session id and mannequin id, not by session id alone.
    /// </summary>
    public interface ICprSessionRepository
    {
        IEnumerable<CprSession> GetAll();

        CprSession GetById(string sessionId, string manekenId);

        Task SaveAsync(CprSession session);

        void Delete(string sessionId, string manekenId);
    }
}
