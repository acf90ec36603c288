/*
 * Returns the dots of one auscultation type: the query holds the type, and the handler keeps each
 * Dot whose Type equals it.
 */
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using AuscultationType = Lanlaria.Medicine.Common.Models.Auscultation.AuscultationType;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetDotsByAuscultationTypeQuery
    {
        /// <summary>
        /// Compared by equality against each Dot.Type in the handler's filter.
        /// </summary>
        public AuscultationType AuscultationType { get; }

        public GetDotsByAuscultationTypeQuery(
            AuscultationType auscultationType)
        {
            AuscultationType = auscultationType;
        }
    }

    public class GetDotsByAuscultationTypeQueryHandler : IQueryHandler<GetDotsByAuscultationTypeQuery, IEnumerable<Dot>>
    {
        private readonly IDataContext dataContext;

        public GetDotsByAuscultationTypeQueryHandler(
            IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetDotsByAuscultationTypeQuery,IEnumerable<Dot>>

        public IEnumerable<Dot> Ask(GetDotsByAuscultationTypeQuery spec)
        {
            var dotsTable = dataContext.Query<Dot>();

            // ToList runs the filter at once, so the caller gets a filled list rather than a live
            // query. A type that has no dots yields an empty list, not an exception.
            return dotsTable.Where(dot => dot.Type == spec.AuscultationType).ToList();
        }

        #endregion
    }
}
