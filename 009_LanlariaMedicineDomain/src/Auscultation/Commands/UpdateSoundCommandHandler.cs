/*
 * Applies an UpdateSoundCommand to the Sound with the same Id by loading it, letting the mapper
 * copy the command onto it, then committing.
 */
using System.Linq;
using AutoMapper;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class UpdateSoundCommandHandler : ICommandHandler<UpdateSoundCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public UpdateSoundCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(UpdateSoundCommand command)
        {
            // Single throws if the Id matches no Sound or several, before anything is mapped or
            // committed.
            Sound sound = dataContext.Query<Sound>().Single(i => i.Id == command.Id);
            mapper.Map(command, sound);
            dataContext.Commit();
        }
    }
}
