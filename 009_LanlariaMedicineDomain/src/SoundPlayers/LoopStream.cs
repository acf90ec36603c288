/*
 * Wraps a WaveStream so reading continues from the start when the source ends, filling each
 * request fully while looping is enabled. Format, length and position pass straight through to the
 * source.
 */
using NAudio.Wave;

namespace Lanlaria.Medicine.Domain.SoundPlayers
{
    public class LoopStream : WaveStream
    {
        WaveStream sourceStream;

        public LoopStream(WaveStream sourceStream)
        {
            this.sourceStream = sourceStream;
            this.EnableLooping = true;
        }

        public bool EnableLooping { get; set; }

        public override WaveFormat WaveFormat => sourceStream.WaveFormat;

        public override long Length => sourceStream.Length;

        public override long Position
        {
            get => sourceStream.Position;
            set => sourceStream.Position = value;
        }

        /// <summary>
        /// Keeps reading until count bytes are filled. On a zero read it rewinds to 0, unless
        /// looping is off or the source is already at 0, in which case it returns the short count.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int totalBytesRead = 0;

            while (totalBytesRead < count)
            {
                int bytesRead = sourceStream.Read(buffer, offset + totalBytesRead, count - totalBytesRead);
                if (bytesRead == 0)
                {
                    // A zero read at position 0 means the source yields nothing even from its
                    // start, so rewinding again would spin forever.
                    if (sourceStream.Position == 0 || !EnableLooping)
                    {
                        // something wrong with the source stream
                        break;
                    }

                    // loop
                    sourceStream.Position = 0;
                }

                // Example: with count 1000 and 400 bytes left, it reads 400, rewinds, then reads
                // the remaining 600 from the start.
                totalBytesRead += bytesRead;
            }
            return totalBytesRead;
        }

        /// <summary>
        /// Disposing the loop also disposes the source stream it wraps.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                sourceStream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
