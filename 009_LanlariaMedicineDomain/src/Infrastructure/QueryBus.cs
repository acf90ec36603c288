/*
 * Answers queries by resolving the matching handler from the Ninject kernel on each call, either
 * with no input or with a specification object.
 */
using Ninject;

namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public class QueryBus : IQueryBus
    {
        private readonly IKernel kernel;

        public QueryBus(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public TResult Query<TResult>()
        {
            // Kernel.Get throws an ActivationException when no handler is bound for TResult.
            var handler = kernel.Get<IQueryHandler<TResult>>();
            return handler.Ask();
        }

        public TResult Query<TSpecification, TResult>(TSpecification specification)
        {
            var handler = kernel.Get<IQueryHandler<TSpecification, TResult>>();
            return handler.Ask(specification);
        }
    }
}
