/*
 * Deletes one Sound by its Id, loading the entity first so the data context can be given it to
 * remove, then committing.
 */
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{ 
    public class DeleteSoundCommand
    {
        public int Id { get; }

        public DeleteSoundCommand(int id)
        {
            Id = id;
        }
    }

    public class DeleteSoundCommandHandler : ICommandHandler<DeleteSoundCommand>
    {
        private readonly IDataContext dataContext;

        public DeleteSoundCommandHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public void Handle(DeleteSoundCommand command)
        {
            // Exactly one match is required; a missing or duplicated Id throws
            // InvalidOperationException before Delete is reached.
            var sound = dataContext.Query<Sound>().Single(_ => _.Id == command.Id);
            
            dataContext.Delete(sound);
            dataContext.Commit();
        }
    }
}
