/*
 * Reports whether default auscultation data has been loaded by checking that the Dot, Pathology
 * and Sound sets each hold at least one row, and returns the answer as IsLoaded.
 */
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class CheckDefaultAuscultationDataQueryHandler : IQueryHandler<CheckDefaultAuscultationData>
    {
        private readonly IDataContext dataContext;

        public CheckDefaultAuscultationDataQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<CheckDefaultAuscultationData>

        public CheckDefaultAuscultationData Ask()
        {
            // The && chain short-circuits, so if there are no dots the pathology and sound sets
            // are never queried. IsLoaded is true only when all three sets are non-empty; for
            // example, a store with dots and pathologies but no sounds gives false.
            return new CheckDefaultAuscultationData(dataContext.Query<Dot>().Any() &&
                                                    dataContext.Query<Pathology>().Any() &&
                                                    dataContext.Query<Sound>().Any());
        }

        #endregion
    }

    public class CheckDefaultAuscultationData
    {
        public bool IsLoaded { get; }

        public CheckDefaultAuscultationData(bool status)
        {
            IsLoaded = status;
        }
    }
}
