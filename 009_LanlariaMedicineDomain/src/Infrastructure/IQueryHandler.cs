/*
 * Query handler contracts: Ask returns TOutput, either with no input or for a TSpecification.
 */
namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public interface IQueryHandler<out TOutput>
    {
        TOutput Ask();
    }

    public interface IQueryHandler<in TSpecification, out TOutput>
    {
        TOutput Ask(TSpecification spec);
    }
}
