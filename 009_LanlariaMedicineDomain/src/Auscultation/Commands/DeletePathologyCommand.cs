/*
 * Deletes one Pathology by its Id: the handler loads it, removes it through the data context and
 * commits the change.
 */
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{ 
    public class DeletePathologyCommand
    {
        public int Id { get; }

        public DeletePathologyCommand(int id)
        {
            Id = id;
        }
    }

    public class DeletePathologyCommandHandler : ICommandHandler<DeletePathologyCommand>
    {
        private readonly IDataContext dataContext;

        public DeletePathologyCommandHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public void Handle(DeletePathologyCommand command)
        {
            // Single throws InvalidOperationException for an Id that matches no Pathology or
            // several, so neither Delete nor Commit runs then.
            var pathology = dataContext.Query<Pathology>().Single(_ => _.Id == command.Id);
            
            dataContext.Delete(pathology);
            dataContext.Commit();
        }
    }
}
