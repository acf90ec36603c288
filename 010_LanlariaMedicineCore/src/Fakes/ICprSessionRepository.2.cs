namespace Lanlaria.Medicine.Core.Fakes
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Domain.Cpr.Session;

    /// <summary>
    /// Представляет методы сохранения/получения сессий.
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
