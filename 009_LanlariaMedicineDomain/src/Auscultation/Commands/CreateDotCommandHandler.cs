/*
 * Stores every requested dot as a new Dot through the data context, numbering each one by its
 * position in the command's list.
 */
using AutoMapper;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class CreateDotCommandHandler : ICommandHandler<CreateDotCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public CreateDotCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(CreateDotCommand command)
        {
            for (var i = 0; i < command.CreateDots.Count; i++)
            {
                // DotId and DummyId both take the one-based index, so the first entry gets 1 and
                // the fourth gets 4; each call to Handle starts again from 1.
                dataContext.Create(new Dot
                {
                    Name = command.CreateDots[i].Name,
                    Type = command.CreateDots[i].Type,
                    DotId = i+1,
                    DummyId = i+1
                });
                // Commit runs inside the loop, so it happens once per dot rather than once per
                // batch.
                dataContext.Commit();
            }
        }
    }
}
