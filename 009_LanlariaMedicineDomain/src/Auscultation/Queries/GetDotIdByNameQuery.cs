/*
 * Maps a dot name to its Id: the query carries the name, and the handler returns the Id of the
 * first Dot whose Name equals it.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetDotIdByNameQuery
    {
        public string DotName { get; }

        public GetDotIdByNameQuery(string dotName)
        {
            DotName = dotName;
        }
    }

    public class GetDotIdByNameQueryHandler : IQueryHandler<GetDotIdByNameQuery, int>
    {
        private readonly IDataContext dataContext;

        public GetDotIdByNameQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetDotIdByNameQuery,int>

        public int Ask(GetDotIdByNameQuery spec)
        {
            // First throws InvalidOperationException when no dot has the name. When names repeat,
            // only the first match in query order is used.
            var dot = dataContext.Query<Dot>().First(_ => _.Name.Equals(spec.DotName));

            return dot.Id;
        }

        #endregion
    }
}
