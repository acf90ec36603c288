/*
 * Fetches the marks (DummyDot rows) for a dot given by name. The handler finds the first Dot with
 * that name, reads its DotId, and returns every DummyDot that carries the same DotId.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetDummyDotsByDotNameQuery
    {
        public string DotName { get; }

        public GetDummyDotsByDotNameQuery(string dotName)
        {
            DotName = dotName;
        }
    }

    public class GetDummyDotsByDotNameQueryHandler : IQueryHandler<GetDummyDotsByDotNameQuery, IEnumerable<DummyDot>>
    {
        private readonly IDataContext dataContext;

        public GetDummyDotsByDotNameQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetDummyDotsByDotNameQuery,IEnumerable<DummyDot>>

        /// <summary>
        /// A dot that exists but has no marks gives an empty list.
        /// </summary>
        public IEnumerable<DummyDot> Ask(GetDummyDotsByDotNameQuery spec)
        {
            // Reads DotId rather than Id, unlike GetDotIdByNameQuery. First throws
            // InvalidOperationException when no dot has the name.
            int dotId = dataContext.Query<Dot>().First(_ => _.Name.Equals(spec.DotName)).DotId;

            // Marks are linked by Dot.DotId, the value read on the line above.
            return dataContext.Query<DummyDot>().Where(dot => dot.DotId.Equals(dotId)).ToList();
        }

        #endregion
    }
}
