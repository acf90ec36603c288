/*
 * Plays a named sound on the hardware, optionally repeating, and stops it.
 */
namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface IHardwareSoundService
    {
        void Play(string soundName, bool repeatable);

        void Stop();
    }
}
