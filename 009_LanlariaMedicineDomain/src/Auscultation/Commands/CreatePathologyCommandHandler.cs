/*
 * Saves a batch of pathologies: AutoMapper copies each request entry into a fresh Pathology, every
 * entity is passed to the data context, and one commit at the end covers the whole batch.
 */
using AutoMapper;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class CreatePathologyCommandHandler : ICommandHandler<CreatePathologyCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public CreatePathologyCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(CreatePathologyCommand command)
        {
            foreach (var createPathology in command.CreatePathologies)
            {
                // The target is created here, so any member outside the configured map keeps its
                // default value.
                var pathology = mapper.Map<CreatePathology, Pathology>(createPathology, new Pathology());
                dataContext.Create(pathology);
            }

            dataContext.Commit();
        }
    }
}
