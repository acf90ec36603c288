/*
 * Applies an update command to a stored Pathology by loading it by Id, letting the mapper copy the
 * command onto it, then committing the data context.
 */
using System.Linq;
using AutoMapper;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class UpdatePathologyCommandHandler : ICommandHandler<UpdatePathologyCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public UpdatePathologyCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(UpdatePathologyCommand command)
        {
            // Single throws when no row or several rows have the Id, so nothing is mapped or
            // committed.
            Pathology pathology = dataContext.Query<Pathology>().Single(i => i.Id == command.Id);
            mapper.Map(command, pathology);
            dataContext.Commit();
        }
    }
}
