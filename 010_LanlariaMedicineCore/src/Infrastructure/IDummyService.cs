/*
 * Lets callers switch the dummy into manual mode and back.
 */
namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface IDummyService
    {
        void SetManualMode();

        void ResetManualMode();
    }
}
