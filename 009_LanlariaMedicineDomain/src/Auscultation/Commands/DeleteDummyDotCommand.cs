/*
 * Deletes one DummyDot chosen by the id that the command calls MarkId: the handler loads that
 * record, removes it and commits.
 */
using AutoMapper;
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.Commands
{
    public class DeleteDummyDotCommand
    {
        /// <summary>
        /// Compared with DummyDot.Id, so it must be the record's key, not its Label or DotId.
        /// </summary>
        public int MarkId { get; }

        public DeleteDummyDotCommand(int markId)
        {
            MarkId = markId;
        }
    }

    public class DeleteDummyDotCommandHandler : ICommandHandler<DeleteDummyDotCommand>
    {
        private readonly IDataContext dataContext;
        private readonly IMapper mapper;

        public DeleteDummyDotCommandHandler(IDataContext dataContext, IMapper mapper)
        {
            this.dataContext = dataContext;
            this.mapper = mapper;
        }

        public void Handle(DeleteDummyDotCommand command)
        {
            // Single throws when no DummyDot or more than one has this Id, so nothing is deleted
            // in that case.
            var dummyDot = dataContext.Query<DummyDot>().Single(_ => _.Id.Equals(command.MarkId));
            dataContext.Delete(dummyDot);
            dataContext.Commit();
        }
    }
}
