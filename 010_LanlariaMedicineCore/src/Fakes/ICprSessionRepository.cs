using Lanlaria.Medicine.Domain.Cpr.Session;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanlaria.Medicine.Core.Fakes
{
    /// <summary>
    /// Представляет методы сохранения/получения сессий.
    /// A session is identified by the pair of session id and mannequin id, not by session id alone.
    /// </summary>
    public interface ICprSessionRepository
    {
        /// <summary>
        /// Получить все сессии.
        /// </summary>
        /// <returns>Все сохраненные сессии.</returns>
        IEnumerable<CprSession> GetAll();

        /// <summary>
        /// Получить сессию по идентификаторам.
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии.</param>
        /// <param name="manekenId">Идентификатор манекена.</param>
        /// <returns>Конкретная сессия.</returns>
        CprSession GetById(string sessionId, string manekenId);

        /// <summary>
        /// Сохранить сессию.
        /// </summary>
        /// <param name="session">Сохраняемая сессия.</param>
        /// <returns>Задача сохранения.</returns>
        Task SaveAsync(CprSession session);

        /// <summary>
        /// Удалить сессию.
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии.</param>
        /// <param name="manekenId">Идентификатор манекена.</param>
        void Delete(string sessionId, string manekenId);
    }
}
