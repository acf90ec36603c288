/*
 * Adds a DummyDot with a numeric label and links it to an existing Dot chosen by name. The handler
 * turns the command's DotName into that dot's DotId, creates the record with that value and
 * commits.
 */
using System.Linq;
using AutoMapper;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class CreateDummyDotCommand
    {
        public int Label { get; }
        public string DotName { get; }

        public CreateDummyDotCommand(string dotName, int label)
        {
            DotName = dotName;
            Label = label;
        }
    }

    public class CreateDummyDotCommandHandler : ICommandHandler<CreateDummyDotCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public CreateDummyDotCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(CreateDummyDotCommand command)
        {
            // First throws InvalidOperationException when no Dot has this name, and takes the
            // first match when several do; the link stored is the dot's DotId, not the entity's
            // Id.
            var dotId = dataContext.Query<Dot>().First(_ => _.Name.Equals(command.DotName)).DotId;
            dataContext.Create(new DummyDot
            {
                Label = command.Label,
                DotId = dotId
            });
            dataContext.Commit();
        }
    }
}
