/*
 * Lists the auscultation types that occur among stored dots, through an empty marker query and a
 * handler that projects each Dot to its Type.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;
using AuscultationType = Lanlaria.Medicine.Common.Models.Auscultation.AuscultationType;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    /// <summary>
    /// Carries no parameters; its type only selects the matching handler.
    /// </summary>
    public class GetAuscultationTypesQuery
    {
    }

    public class GetAuscultationTypesQueryHandler : IQueryHandler<GetAuscultationTypesQuery, IEnumerable<AuscultationType>>
    {
        private readonly IDataContext dataContext;

        public GetAuscultationTypesQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetAuscultationTypesQuery,IEnumerable<AuscultationType>>

        /// <summary>
        /// Returns a deferred LINQ sequence, so the data context is read when the caller enumerates
        /// it, and an empty Dot set gives an empty sequence.
        /// </summary>
        public IEnumerable<AuscultationType> Ask(GetAuscultationTypesQuery spec)
        {
            // Distinct drops repeats, so ten dots of one type give a single entry.
            return dataContext.Query<Dot>().Select(_ => _.Type).Distinct();
        }

        #endregion
    }
}
