/*
 * Finds the one Sound that links a given dot and pathology by matching both PathologyId and DotId
 * on the Sound set.
 */
using System;
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.Domain.Infrastructure;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetSoundByDotAndPathologyQuery
    {
        public int DotId { get; }

        public int PathologyId { get; }

        public GetSoundByDotAndPathologyQuery(int dotId, int pathologyId)
        {
            DotId = dotId;
            PathologyId = pathologyId;
        }
    }

    public class GetSoundByDotAndPathologyQueryHandler : IQueryHandler<GetSoundByDotAndPathologyQuery, Sound>
    {
        private readonly IDataContext dataContext;

        public GetSoundByDotAndPathologyQueryHandler(
            IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }
        public Sound Ask(GetSoundByDotAndPathologyQuery spec)
        {
            // Single throws InvalidOperationException when no sound or more than one matches the
            // pair. Unlike GetDotsByPathologyIdQuery, this check ignores the auscultation type.
            return dataContext.Query<Sound>().Single(sound => sound.PathologyId == spec.PathologyId && sound.DotId == spec.DotId);
        }
    }
}
