using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SymeTix.DataAccessCore
{
    /// <summary>
    /// The manikin's local database: changes are staged, then written by Commit or CommitAsync.
    /// </summary>
    public interface IDataContext
    {
        void Create<T>(T entity) where T : class;

        void Update<T>(T entity) where T : class;

        void Update<T>(T entity, Action<T> updateAction) where T : class;

        void Delete<T>(T entity) where T : class;

        void DeleteRange<T>(ICollection<T> entities) where T : class;

        IQueryable<T> Query<T>() where T : class;

        void Commit();

        Task CommitAsync();

        void InitDatabase();
    }
}
