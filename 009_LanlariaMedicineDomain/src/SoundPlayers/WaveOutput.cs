/*
 * Pairs a wave stream with a DirectSoundOut device; both are fixed at construction.
 */
using NAudio.Wave;

namespace Lanlaria.Medicine.Domain.SoundPlayers
{
    public class WaveOutput
    {
        public WaveOutput(WaveStream stream, DirectSoundOut output)
        {
            Stream = stream;
            Output = output;
        }

        public WaveStream Stream { get; }
        public DirectSoundOut Output { get; }
    }
}
