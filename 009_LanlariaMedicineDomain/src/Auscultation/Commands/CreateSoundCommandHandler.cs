/*
 * Maps each requested sound to a Sound with AutoMapper, hands every one to the data context and
 * commits them all together once.
 */
using System.Linq;
using AutoMapper;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class CreateSoundCommandHandler : ICommandHandler<CreateSoundCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public CreateSoundCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(CreateSoundCommand command)
        {
            // Select is deferred: each entry is mapped only when the foreach below reaches it, and
            // enumerating createData a second time would map fresh copies.
            var createData = command.CreateSounds.Select(sound =>
                mapper.Map<CreateSound, Sound>(sound, new Sound()));

            foreach (var data in createData)
            {
                dataContext.Create(data);
            }

            dataContext.Commit();
        }
    }
}
