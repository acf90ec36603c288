/*
 * Maps a pathology name to its Id, returning the Id of the first Pathology whose Name equals the
 * query's PathologyName.
 */
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetPathologyIdByNameQuery
    {
        public string PathologyName { get; }

        public GetPathologyIdByNameQuery(string pathologyName)
        {
            PathologyName = pathologyName;
        }
    }

    public class GetPathologyIdByNameQueryHandler : IQueryHandler<GetPathologyIdByNameQuery, int>
    {
        private readonly IDataContext dataContext;

        public GetPathologyIdByNameQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetPathologyIdByNameQuery,int>

        public int Ask(GetPathologyIdByNameQuery spec)
        {
            // First throws InvalidOperationException when the name is absent. When names repeat,
            // the first match in query order wins.
            var pathology = dataContext.Query<Pathology>()
                .First(_ => _.Name.Equals(spec.PathologyName));

            return pathology.Id;
        }

        #endregion
    }
}
