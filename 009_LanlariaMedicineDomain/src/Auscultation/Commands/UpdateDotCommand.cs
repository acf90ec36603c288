/*
 * Overwrites an existing Dot with new values: the command carries its key plus the new type, name,
 * DummyId and DotId, and the handler loads the entity, lets AutoMapper copy the command onto it
 * and commits.
 */
using AutoMapper;
using System.Linq;
using AuscultationType = Lanlaria.Medicine.Common.Models.Auscultation.AuscultationType;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class UpdateDotCommand
    {
        /// <summary>
        /// The entity key used to find the Dot, separate from the DotId value below.
        /// </summary>
        public int Id { get; }
        public AuscultationType Type { get; }
        public string Name { get; }
        public int DummyId { get; }
        public int DotId { get; }

        public UpdateDotCommand(int id, AuscultationType type, string name, int dummyId, int dotId)
        {
            Id = id;
            Type = type;
            Name = name;
            DummyId = dummyId;
            DotId = dotId;
        }
    }

    public class UpdateDotCommandHandler : ICommandHandler<UpdateDotCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public UpdateDotCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(UpdateDotCommand command)
        {
            var dot = dataContext.Query<Dot>().Single(_ => _.Id == command.Id);
            // Mapping onto the loaded instance changes it in place; no new entity is created and
            // no separate update call is made before Commit.
            mapper.Map(command, dot);
            dataContext.Commit();
        }
    }
}
