/*
 * Changes the Label and DotId of an existing DummyDot: the handler finds it by Id, has AutoMapper
 * copy the command onto it and commits.
 */
using AutoMapper;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;
using System.Linq;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class UpdateDummyDotCommand
    {
        public int Id { get; }
        public int Label { get; }
        /// <summary>
        /// Holds the same kind of value that CreateDummyDotCommandHandler stores as the link: a
        /// Dot's DotId, not its Id.
        /// </summary>
        public int DotId { get; }

        /// <summary>
        /// Arguments come in the order label, dotId, id; all three are ints, so swapped arguments
        /// still compile.
        /// </summary>
        public UpdateDummyDotCommand(int label, int dotId, int id)
        {
            Id = id;
            Label = label;
            DotId = dotId;
        }
    }

    public class UpdateDummyDotCommandHandler : ICommandHandler<UpdateDummyDotCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public UpdateDummyDotCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(UpdateDummyDotCommand command)
        {
            var dot = dataContext.Query<DummyDot>().Single(_ => _.Id == command.Id);
            mapper.Map(command, dot);
            dataContext.Commit();
        }
    }
}
