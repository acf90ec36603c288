/*
 * Plays one MP3 on every audio device listed in the configuration, or on the default DirectSound
 * device when none is listed. Each device gets its own reader, stream and output. PlaySound builds
 * the outputs, initialises them all and starts them. Stop stops and disposes them and empties the
 * list. When loop is true, each reader is wrapped in LoopStream so the file repeats.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Domain.SoundPlayers;

namespace Lanlaria.Medicine.Core.SoundPlayers
{
    class ManyDevicesSoundPlayer
    {
        /// <summary>
        /// Read once when the player is created. The count check uses this list, while the device
        /// loop below reads the configuration again.
        /// </summary>
        private readonly List<AudioDevice> audioDevices = AudioDevicesConfiguration.Default.AudioDevices;

        List<WaveOutput> outputs = new List<WaveOutput>();
        public event Action<string> OnMediaFailed;

        public void PlaySound(string soundPath, bool loop = true)
        {
            // Replaces the list without stopping the previous outputs, so callers call Stop first,
            // as both services do.
            outputs = new List<WaveOutput>();

            if (audioDevices.Count <= 0)
            {
                // On the default device the path is taken relative to the application base
                // directory, and a missing file returns with nothing played. For configured
                // devices, soundPath is opened as given.
                var path = AppDomain.CurrentDomain.BaseDirectory + "//" + soundPath;
                if (!File.Exists(path))
                {
                    return;
                }
                Mp3FileReader reader = new Mp3FileReader(path);
                WaveStream stream;
                if (loop)
                {
                    stream = new LoopStream(reader); //loop
                }
                else
                {
                    stream = new BlockAlignReductionStream(reader); //don't loop
                }

                outputs.Add(new WaveOutput(stream, new DirectSoundOut())); //sound player with default device
            }
            else
            {
                foreach (var device in AudioDevicesConfiguration.Default.AudioDevices)
                {
                    Mp3FileReader reader = null;
                    try
                    {
                        reader = new Mp3FileReader(soundPath);
                        WaveStream stream;
                        if (loop)
                        {                            
                            stream = new LoopStream(reader); //loop
                        }
                        else
                        {
                            stream = new BlockAlignReductionStream(reader); //don't loop
                        }
                        
                        // Each device's Guid string must parse; for example, a malformed one
                        // throws FormatException.
                        outputs.Add(new WaveOutput(stream, new DirectSoundOut(Guid.Parse(device.Guid)))); //sound player with configured device
                    }
                    catch (Exception ex)
                    {
                        reader?.Dispose();
                        OnMediaFailed?.Invoke(ex.Message);
                    }
                }
            }

            // All outputs are initialised before any starts, so playback begins in one pass.
            foreach (var output in outputs)
            {
                output.Output.Init(output.Stream);
            }

            Play();
        }

        void Play()
        {
            foreach (var waveOutput in outputs)
            {
                waveOutput.Output.Play();
            }
        }

        public void Stop()
        {
            // Does nothing when the list is empty, so calling Stop twice is harmless.
            foreach (var waveOutput in outputs)
            {
                waveOutput.Output.Stop();
                waveOutput.Output.Dispose();
                waveOutput.Stream.Dispose();
            }
            outputs.Clear();
        }
    }
}
