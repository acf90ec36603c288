/*
 * Plays one MP3 file through WaveOut and replays it each time it ends, until StopSound. PlaySound
 * records the path, clears the stop flag and calls InitPlaying. InitPlaying disposes the previous
 * reader and output, opens the file under the application base directory, starts playback and
 * launches a watcher task. The watcher polls every 100 ms. When playback stops without StopSound,
 * it calls InitPlaying again, which replaces the watcher and restarts the file from the beginning.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;

namespace Lanlaria.Medicine.Core.SoundPlayers
{
    public class SoundPlayer
    {
        /// <summary>
        /// One source per playback; the next InitPlaying cancels it.
        /// </summary>
        private CancellationTokenSource TokenSource { get; set; }
        /// <summary>
        /// Serialises InitPlaying on this instance, including the restart the watcher performs.
        /// </summary>
        readonly object syncObj = new object();
        private string path;
        /// <summary>
        /// Static fields are shared by every SoundPlayer instance, so StopSound on one instance
        /// stops whatever another started, and PlaySound on one replaces it.
        /// </summary>
        private static Mp3FileReader reader;
        private static WaveOut waveOut;

        /// <summary>
        /// Tells the watcher to end rather than restart when it sees playback stopped.
        /// </summary>
        private bool isManualStoppingSound = false;
        public void StopSound()
        {
            // Before the first play, or when already stopped, nothing happens and the flag is left
            // unchanged.
            if (waveOut == null)
            {
                return;
            }
            if (waveOut.PlaybackState == PlaybackState.Stopped)
            {
                return;
            }
            // The flag is set before the stop, so the watcher never sees a manually stopped
            // player as a finished one; PlaySound clears it.
            isManualStoppingSound = true;
            waveOut.Stop();
        }

        public void PlaySound(string soundPath)
        {
            try
            {
                path = soundPath;
                isManualStoppingSound = false;
                InitPlaying();
            }
            catch (Exception e)
            {
                // Errors such as a missing file are written to the console and rethrown to the
                // caller.
                Console.WriteLine(e);
                throw;
            }
          
          
        }

        private void InitPlaying()
        {
            CancellationToken token;
            lock (syncObj)
            {
                try
                {
                    // Cancelling the previous source ends the previous watcher, so only one
                    // runs alongside the new playback.
                    TokenSource?.Cancel();
                    TokenSource = new CancellationTokenSource();
                    token = TokenSource.Token;
                    waveOut?.Dispose();
                    reader?.Dispose();
                    // The path is appended to the base directory after "//".
                    reader = new Mp3FileReader(AppDomain.CurrentDomain.BaseDirectory + "//" + path);

                    var dummySource = new RawSourceWaveStream(new MemoryStream(), new WaveFormat(8000, 16, 1));
                    waveOut = new WaveOut();
                    waveOut.Init(reader);
               
                    waveOut.Play();
                }
                catch (Exception ex)
                {
                    Console.WriteLine( ex);
                    throw;
                }
            }

            // Started outside the lock, so the watcher's own InitPlaying call can take the lock.
            Task.Factory.StartNew(() =>
                    {
                        while (!token.IsCancellationRequested)
                        {
                            try
                            {
                                Task.Delay(100).Wait();
                                // Still playing or paused, so keep waiting.
                                if (waveOut.PlaybackState != PlaybackState.Stopped)
                                {
                                    continue;
                                }

                                if (isManualStoppingSound)
                                {
                                    break;
                                }
                                // Playback ended on its own. For example, about 100 ms after a
                                // 3-second clip finishes, it is reopened and played again.
                                InitPlaying();
                                break;
                            }
                            catch (OperationCanceledException)
                            {
                                break;
                            }
                        }
                    },
            token);
        }
        
    }
}
