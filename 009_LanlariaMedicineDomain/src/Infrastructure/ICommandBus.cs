/*
 * Entry point for running commands, either only for effect or returning a TResult.
 */
namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public interface ICommandBus
    {
        void Handle<TCommand>(TCommand command);
        TResult Handle<TCommand, TResult>(TCommand command);
    }
}
