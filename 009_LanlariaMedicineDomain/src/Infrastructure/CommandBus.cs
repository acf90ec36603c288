/*
 * Dispatches a command by resolving its handler from the Ninject kernel on every call, with a
 * second overload for handlers that return a result.
 */
using Ninject;

namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public class CommandBus : ICommandBus
    {
        private readonly IKernel kernel;

        public CommandBus(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public void Handle<TCommand>(TCommand command)
        {
            // Kernel.Get throws an ActivationException when no handler is bound for TCommand.
            var handler = kernel.Get<ICommandHandler<TCommand>>();
            handler.Handle(command);
        }

        public TResult Handle<TCommand, TResult>(TCommand command)
        {
            var handler = kernel.Get<ICommandHandler<TCommand, TResult>>();
            return handler.Handle(command);
        }
    }
}
