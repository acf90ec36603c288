/*
 * Runs queries returning TResult, either with no input or from a specification.
 */
namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public interface IQueryBus
    {
        TResult Query<TResult>();
        TResult Query<TSpecification, TResult>(TSpecification specification);
    }
}
