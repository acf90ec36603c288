/*
 * Returns all DummyDot rows through an empty marker query whose handler passes on the data
 * context's DummyDot set.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetDummyDotsQuery
    {
    }

    public class GetDummyDotsQueryHandler : IQueryHandler<GetDummyDotsQuery, IEnumerable<DummyDot>>
    {
        private readonly IDataContext dataContext;

        public GetDummyDotsQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetDummyDotsQuery,IEnumerable<DummyDot>>

        /// <summary>
        /// Unlike GetDummyDotsByDotNameQuery, no filter or ToList is applied, so an empty set
        /// yields an empty sequence.
        /// </summary>
        public IEnumerable<DummyDot> Ask(GetDummyDotsQuery spec)
        {
            return dataContext.Query<DummyDot>();
        }

        #endregion
    }
}
