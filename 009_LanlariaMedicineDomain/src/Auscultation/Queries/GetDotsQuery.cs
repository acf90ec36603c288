/*
 * Returns every stored Dot through an empty marker query whose handler hands back the data
 * context's Dot set.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetDotsQuery
    {
    }

    public class GetDotsQueryHandler : IQueryHandler<GetDotsQuery, IEnumerable<Dot>>
    {
        private readonly IDataContext dataContext;

        public GetDotsQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetDotsQuery,IEnumerable<Dot>>

        /// <summary>
        /// No filter or ToList is applied; the result is whatever Query&lt;Dot&gt;() returns.
        /// </summary>
        public IEnumerable<Dot> Ask(GetDotsQuery spec)
        {
            return dataContext.Query<Dot>();
        }

        #endregion
    }
}
