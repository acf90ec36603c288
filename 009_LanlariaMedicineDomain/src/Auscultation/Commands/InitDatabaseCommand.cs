/*
 * An empty command whose handler only calls the data context's InitDatabase; sending it carries no
 * data.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class InitDatabaseCommand
    {
    }
    public class InitDatabaseCommandHandler : ICommandHandler<InitDatabaseCommand>
    {
        private readonly DataAccess.IDataContext dataContext;

        public InitDatabaseCommandHandler(DataAccess.IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public void Handle(InitDatabaseCommand command)
        {
           // Commit is not called here, unlike the other handlers in this namespace.
           dataContext.InitDatabase();
        }
    }
}
