/*
 * Builds the common-model view of every pathology of one auscultation type, with dots, sounds and
 * marks nested inside. The handler reads the data-access Pathology rows of that type and walks the
 * Sound rows of each one. For each sound it resolves the Dot, gathers the DummyDot rows that share
 * the dot's DotId, and maps all of these into Common.Models objects. The aliases at the top make
 * Pathology mean the common model, while Dot, DummyDot and Sound mean data-access entities, so the
 * data-access Pathology has to be named in full.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using AuscultationType = Lanlaria.Medicine.Common.Models.Auscultation.AuscultationType;
using Pathology = Lanlaria.Medicine.Common.Models.Auscultation.Pathology;
using Dot = Lanlaria.Medicine.DataAccess.Models.Auscultation.Dot;
using DummyDot = Lanlaria.Medicine.DataAccess.Models.Auscultation.DummyDot;
using Sound = Lanlaria.Medicine.DataAccess.Models.Auscultation.Sound;

namespace Lanlaria.Medicine.Domain.Auscultation.Queries
{
    public class GetPathologysByAuscultationTypeQuery
    {
        public AuscultationType AuscultationType { get; }

        public GetPathologysByAuscultationTypeQuery(
            AuscultationType auscultationType)
        {
            AuscultationType = auscultationType;
        }
    }

    public class GetPathologysByAuscultationTypeQueryHandler : IQueryHandler<GetPathologysByAuscultationTypeQuery, 
        IEnumerable<Pathology>>
    {
        private readonly IDataContext dataContext;

        public GetPathologysByAuscultationTypeQueryHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Runs one sound query per pathology, and one Dot query and one DummyDot query per sound,
        /// so the number of data-context calls grows with the number of sounds.
        /// </summary>
        public IEnumerable<Pathology> Ask(GetPathologysByAuscultationTypeQuery spec)
        {
            var result = new List<Pathology>();

            // ToList fills the pathology list before the loop, so the nested queries below run
            // against a finished list rather than an open enumeration.
            foreach (var pathology in dataContext.Query<DataAccess.Models.Auscultation.Pathology>()
                .Where(pathology => pathology.Type == spec.AuscultationType).ToList())
            {
                // PathologyType takes the stored Type; Dots is set after the sound loop.
                var resultItem = new Pathology
                {
                    Id = pathology.Id,
                    Name = pathology.Name,
                    Description = pathology.Description,
                    PathologyType = pathology.Type,
                };

                var dots = new List<Common.Models.Auscultation.Dot>();

                // Only sounds whose AuscultationType equals the pathology's type are kept, so a
                // pathology without such sounds ends up with an empty Dots list. Because of this
                // filter, the Scenario branch below can apply only when the requested type is
                // Scenario.
                foreach (var sound in dataContext.Query<Sound>()
                    .Where(sound =>
                        sound.PathologyId == pathology.Id && sound.AuscultationType == pathology.Type).ToList())
                {
                    // A dot matches either by the pathology's type or, when the sound's type is
                    // Scenario (3), whatever the dot's own type is. Single throws when the id gives
                    // no dot or more than one.
                    var dotData = dataContext.Query<Dot>()
                        .Single(_ => _.Id == sound.DotId && _.Type == pathology.Type
                                                         || (_.Id == sound.DotId &&
                                                             sound.AuscultationType == AuscultationType.Scenario));

                    // Marks are joined on the dot's DotId, not on its Id, the same link
                    // GetDummyDotsByDotNameQuery uses.
                    var dummyDotsData = dataContext.Query<DummyDot>().Where(_ => _.DotId == dotData.DotId).ToList();

                    var dummyDotData = new List<Common.Models.Auscultation.DummyDot>();

                    // Each mark keeps only its DotId and Label in the common model.
                    foreach (DummyDot dummyDot in dummyDotsData)
                    {
                        dummyDotData.Add(new Common.Models.Auscultation.DummyDot()
                        {
                            DotId = dummyDot.DotId,
                            Label = dummyDot.Label
                        });
                    }

                    // Name, Type and DotId come from the Dot row, while Sound holds the name and
                    // path of the sound that led to this dot. DummyId receives the list of marks.
                    Common.Models.Auscultation.Dot dotItem = new Common.Models.Auscultation.Dot()
                    {
                        Name = dotData.Name,
                        AuscultationType = dotData.Type,
                        Sound = new AuscultationSound
                        {
                            Name = sound.Name,
                            Path = sound.Path
                        },
                        DotId = dotData.DotId,
                        DummyId = dummyDotData
                    };
                    dots.Add(dotItem);
                }
                // One entry is added per sound, so a pathology with three matching sounds gets
                // three dots even when two of them share a DotId.
                resultItem.Dots = dots;

                result.Add(resultItem);
            }

            return result;
        }
    }
}
