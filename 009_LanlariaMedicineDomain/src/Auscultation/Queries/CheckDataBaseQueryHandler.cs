/*
 * Answers whether the data store behind IDataContext exists: the handler calls the IsContextExist
 * extension and wraps the boolean it returns in a CheckDb result.
 */
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Extensions;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class CheckDataBaseQueryHandler : IQueryHandler<CheckDb>
    {
        private readonly IDataContext dataContext;

        public CheckDataBaseQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<CheckDb>

        /// <summary>
        /// Takes no query object, and each call asks the data context again, because the handler
        /// stores no earlier result.
        /// </summary>
        public CheckDb Ask()
        {
            return new CheckDb(dataContext.IsContextExist());
        }

        #endregion
    }

    public class CheckDb
    {
        public bool IsContextExist { get; }

        public CheckDb(bool isContextExist)
        {
            IsContextExist = isContextExist;
        }
    }
}
