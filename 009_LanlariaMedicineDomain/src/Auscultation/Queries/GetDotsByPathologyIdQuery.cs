/*
 * Collects the dots linked to one pathology by way of its sounds. The pathology is loaded by id,
 * its sounds of the same auscultation type are selected, and the DotId of each sound is resolved
 * to a Dot of that type.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetDotsByPathologyIdQuery
    {
        public int PathologyId { get; }

        public GetDotsByPathologyIdQuery(
            int pathologyId)
        {
            PathologyId = pathologyId;
        }
    }

    public class GetDotsByPathologyIdQueryHandler : IQueryHandler<GetDotsByPathologyIdQuery, IEnumerable<Dot>>
    {
        private readonly IDataContext dataContext;

        public GetDotsByPathologyIdQueryHandler(
            IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        #region Implementation of IQueryHandler<GetDotsByPathologyIdQuery,IEnumerable<Dot>>

        public IEnumerable<Dot> Ask(GetDotsByPathologyIdQuery spec)
        {
            var result = new List<Dot>();
            // Single throws when no pathology has the id or more than one does, so an unknown id
            // fails here instead of giving an empty list.
            var pathology = dataContext.Query<Pathology>().Single(_ => _.Id == spec.PathologyId);

            foreach (var sound in dataContext.Query<Sound>()
                .Where(sound =>
                    sound.PathologyId == pathology.Id && sound.AuscultationType == pathology.Type))
            {
                // The dot must match both the sound's DotId and the pathology's type, and Single
                // throws if it is absent or duplicated. Each sound runs its own dot query, and two
                // sounds that point at one dot add it twice.
                var dotData = dataContext.Query<Dot>().Single(_ => _.Id == sound.DotId && _.Type == pathology.Type);

                result.Add(dotData);
            }

            // Order follows the order in which the matching sounds were enumerated.
            return result;
        }

        #endregion
    }
}
