using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;

namespace Lanlaria.Medicine.Core.SoundPlayers
{
    public class SoundPlayer
    {
        private CancellationTokenSource TokenSource { get; set; }
        readonly object syncObj = new object();
        private string path;
        /// <summary>
        /// Static fields are shared by every SoundPlayer instance, so StopSound on one instance
        /// stops whatever another started.
        /// </summary>
        private static Mp3FileReader reader;
        private static WaveOut waveOut;

        private bool isManualStoppingSound = false;
        public void StopSound()
        {
            if (waveOut == null)
            {
                return;
            }
            if (waveOut.PlaybackState == PlaybackState.Stopped)
            {
                return;
            }
            waveOut.Stop();

            // This flag is never cleared in this class, so after one manual stop the watcher never
            // restarts playback again.
            isManualStoppingSound = true;
        }

        public void PlaySound(string soundPath)
        {
            try
            {
                path = soundPath;
                InitPlaying();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
          
          
        }

        private void InitPlaying()
        {
            lock (syncObj)
            {
                try
                {
                    // Cancelling the previous source keeps a not-yet-started watcher task from
                    // running alongside the new one.
                    TokenSource?.Cancel();
                    TokenSource = new CancellationTokenSource();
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

            // The watcher polls every 100 ms; when playback ends without a manual stop it calls
            // InitPlaying again with the same path, which loops the sound.
            Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            try
                            {
                                Task.Delay(100).Wait();
                                if (waveOut.PlaybackState != PlaybackState.Stopped)
                                {
                                    continue;
                                }

                                if (isManualStoppingSound)
                                {
                                    break;
                                }
                                InitPlaying();
                                break;
                            }
                            catch (OperationCanceledException)
                            {
                                break;
                            }
                        }
                    },
            TokenSource.Token);
        }
        
    }
}
