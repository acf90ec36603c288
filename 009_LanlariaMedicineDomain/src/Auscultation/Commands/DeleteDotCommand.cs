/*
 * Removes one Dot by its Id key: the handler loads the entity, deletes it through the data context
 * and commits.
 */
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{ 
    public class DeleteDotCommand
    {
        public int Id { get; }

        public DeleteDotCommand(int id)
        {
            Id = id;
        }
    }

    public class DeleteDotCommandHandler : ICommandHandler<DeleteDotCommand>
    {
        private readonly IDataContext dataContext;

        public DeleteDotCommandHandler(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public void Handle(DeleteDotCommand command)
        {
            // Id here is the entity key, not DotId; Single throws InvalidOperationException when
            // no Dot or several match, so Delete is never reached in that case.
            var dot = dataContext.Query<Dot>().Single(_ => _.Id == command.Id);
            
            dataContext.Delete(dot);
            dataContext.Commit();
        }
    }
}
