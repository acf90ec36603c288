/*
 * Command handler contracts, void or returning TOutput; both update handlers implement the void
 * form.
 */
namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public interface ICommandHandler<in TCommand>
    {
        void Handle(TCommand command);
    }

    public interface ICommandHandler<in TCommand, out TOutput>
    {
        TOutput Handle(TCommand command);
    }
}
