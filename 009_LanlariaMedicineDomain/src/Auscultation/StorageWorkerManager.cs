using Lanlaria.Medicine.Domain.Auscultation.Commands;
using Lanlaria.Medicine.Domain.Auscultation.Queries;
using Lanlaria.Medicine.Domain.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using AuscultationType = Lanlaria.Medicine.Common.Models.Auscultation.AuscultationType;
using Pathology = Lanlaria.Medicine.Common.Models.Auscultation.Pathology;

namespace Lanlaria.Medicine.Domain.Auscultation
{
    /// <summary>
    /// Facade that hides the query and command buses from callers. Reads go through the query bus
    /// and mark changes go through the command bus, so this class keeps no data of its own.
    /// </summary>
    public class StorageWorkerManager
    {
        private readonly ICommandBus commandBus;
        private readonly IQueryBus queryBus;

        public StorageWorkerManager(ICommandBus commandBus, IQueryBus queryBus)
        {
            this.commandBus = commandBus;
            this.queryBus = queryBus;
        }

        /// <summary>
        /// Get all dots according to auscultation type
        /// </summary>
        /// <param name="type">Auscultation type</param>
        /// <returns>List of dots</returns>
        public List<Dot> GetAllDotsByAuscultationType(AuscultationType type)
        {
            // ToList forces the handler's result to be evaluated here, so callers get a list they
            // can change without touching the underlying query.
            return queryBus
                .Query<GetDotsByAuscultationTypeQuery, IEnumerable<Dot>>(
                    new GetDotsByAuscultationTypeQuery(type)).ToList();
        }

        /// <summary>
        /// Get all marks by dot
        /// </summary>
        /// <param name="dotName">Dot name</param>
        /// <returns>List of marks</returns>
        public List<DummyDot> GetAllMarksByDotName(string dotName)
        {
            // If no dot has this name, the handler's First call throws InvalidOperationException,
            // and it is not caught here.
            return queryBus
                .Query<GetDummyDotsByDotNameQuery, IEnumerable<DummyDot>>(
                    new GetDummyDotsByDotNameQuery(dotName))
                .ToList();
        }

        /// <summary>
        /// Create command and put it to bus
        /// </summary>
        public void AddMarkToDot(string dotName, int markId)
        {
            // Only builds the command. Whether the name is checked and how the mark is stored is
            // left to the handler on the bus.
            commandBus.Handle(new CreateDummyDotCommand(dotName, markId));
        }

        /// <summary>
        /// Create command and put it to bus
        /// </summary>
        public void RemoveMarkFromDot(int markId)
        {
            commandBus.Handle(new DeleteDummyDotCommand(markId));
        }

        /// <summary>
        /// Get all pathologys by chosen auscultation type
        /// </summary>
        /// <param name="type">Auscultation type</param>
        /// <returns>List of pathologys</returns>
        public List<Pathology> GetPathologiesByAuscultationType(AuscultationType type)
        {
            return queryBus.Query<GetPathologysByAuscultationTypeQuery, IEnumerable<Pathology>>(
                new GetPathologysByAuscultationTypeQuery(type)).ToList();
        }

        /// <summary>
        /// Returns only the types that at least one dot uses, so a type with no dots never shows up
        /// in this list.
        /// </summary>
        public List<AuscultationType> GetAuscultationTypesConfiguration()
        {
            return queryBus.Query<GetAuscultationTypesQuery, IEnumerable<AuscultationType>>(
                new GetAuscultationTypesQuery()).ToList();
        }
    }
}
