/*
 * Tracks cuff pressure and the current auscultation dot, and plays the arterial pressure sound
 * while the pressure lies between the diastolic and systolic bounds of the started pulsometry.
 * Pressure arrives either as 4-byte ASCII messages from the arterial pressure provider or as
 * integers from the dummy provider. Each accepted reading is stored and re-raised through
 * PressureIncreased. Dot events keep only dots listed in the arterial pressure configuration. The
 * second and third constructors start a background loop that checks pressure and dot every 500 ms,
 * but only after StartPulsometry. Sound numbers go to the dummy provider when there is one,
 * otherwise to the auscultation provider.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AustinHarris.JsonRpc;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.SoundPlayers;
using Lanlaria.Medicine.Domain.ArterialPressure;
using Lanlaria.Medicine.Domain.Auscultation;
using Lanlaria.Medicine.Domain.Configuration;

namespace Lanlaria.Medicine.Core.Services
{
    public class ArterialPressureService : IArterialPressureService
    {
        private readonly IArterialPressureDataProvider arterialPressureDataProvider;
        private readonly IAuscultationDataProvider auscultationDataProvider;
        private readonly IDummyDataProvider dummyDataProvider;
        private readonly PlayingSoundType playingSoundType;
        /// <summary>
        /// Raised with each accepted pressure value, after it has been stored in currentPressure.
        /// </summary>
        public event Action<int> PressureIncreased;
        private SoundPlayer SoundPlayer { get; }
        private ManyDevicesSoundPlayer ManyDevicesSoundPlayer { get; }
        
        /// <summary>
        /// Supplies the Diastolic and Systolic bounds the loop compares against. It holds a default
        /// instance until StartPulsometry replaces it.
        /// </summary>
        public Pulsometry CurrentPulsometry { get; set; } = new Pulsometry();
        /// <summary>
        /// Checked by the background loop before each pass; the loop ends once cancellation is
        /// requested.
        /// </summary>
        private readonly CancellationTokenSource token = new CancellationTokenSource();
        /// <summary>
        /// Written by the provider callbacks and read by the background loop thread.
        /// </summary>
        private int currentPressure;
        /// <summary>
        /// Zero means the last dot was not an arterial pressure dot, which the loop treats as
        /// silence.
        /// </summary>
        private int currentDot;
        /// <summary>
        /// The background loop plays or stops sounds only while this is true.
        /// </summary>
        private bool isProcess = false;
        /// <summary>
        /// Set once a sound has started, so later ticks inside the range do not restart it every
        /// 500 ms. PlaySound(0) clears it.
        /// </summary>
        private bool isPlaying = false;
        /// <summary>
        /// Pressure-only setup: no players are created and no loop is started, so this instance
        /// only forwards readings through PressureIncreased.
        /// </summary>
        public ArterialPressureService(IArterialPressureDataProvider arterialPressureDataProvider)
        {
            this.arterialPressureDataProvider = arterialPressureDataProvider;
            this.arterialPressureDataProvider.PressureRecived += ArterialPressureDataProviderOnPressureRecived;
        }

        public ArterialPressureService(IArterialPressureDataProvider arterialPressureDataProvider,IAuscultationDataProvider auscultationDataProvider,PlayingSoundType playingSoundType)
        {
            this.arterialPressureDataProvider = arterialPressureDataProvider; this.auscultationDataProvider = auscultationDataProvider; this.playingSoundType = playingSoundType;
            SoundPlayer = new SoundPlayer();
            ManyDevicesSoundPlayer = new ManyDevicesSoundPlayer();
            this.arterialPressureDataProvider.PressureRecived += ArterialPressureDataProviderOnPressureRecived;
            this.auscultationDataProvider.DotChanged += AuscultationDataProviderOnDotChanged;
            // The loop runs on a thread-pool thread for as long as the token is not cancelled.
            Task.Factory.StartNew(PressureIncreasedTask);
        }
        /// <summary>
        /// The arterial pressure provider is optional here and is used only by StartPalpation and
        /// StopPalpation. Both pressure and dot events come from the dummy provider.
        /// </summary>
        public ArterialPressureService(IDummyDataProvider dummyDataProvider,  PlayingSoundType playingSoundType, IArterialPressureDataProvider arterialPressureDataProvider = null)
        {
            this.dummyDataProvider = dummyDataProvider; this.playingSoundType = playingSoundType; this.arterialPressureDataProvider = arterialPressureDataProvider;
            SoundPlayer = new SoundPlayer();
            ManyDevicesSoundPlayer = new ManyDevicesSoundPlayer();
            this.dummyDataProvider.ArterialPressureReceived += DummyDataProviderOnArterialPressureReceived;
            this.dummyDataProvider.AuscultationReceived += AuscultationDataProviderOnDotChanged;
            Task.Factory.StartNew(PressureIncreasedTask);
        }

        private void DummyDataProviderOnArterialPressureReceived(int pressure)
        {
            // Readings above 500 are dropped. Other readings are stored minus 5, so a reading of
            // 125 becomes 120.
            if (pressure>500)
            {
                return;
            }
            currentPressure = pressure-5;
            PressureIncreased?.Invoke(currentPressure);
        }

        /// <summary>
        /// Accepts only a 4-byte message of three ASCII digits followed by the byte 17. For
        /// example, '1','2','0',17 yields 120. Any other length or terminator is ignored.
        /// </summary>
        private void ArterialPressureDataProviderOnPressureRecived(byte[] bytes)
        {
            if (bytes.Length != 4)
            {
                return;
            }

          

            if (bytes.Last() != 17)
            {
                return;

            }
            var symbols = System.Text.Encoding.ASCII.GetChars(bytes);

            if (symbols.Length != 4)
            {
                return;

            }
            // A non-digit character makes int.Parse throw. The reading is then dropped and
            // currentPressure keeps its previous value.
            try
            {
                currentPressure = int.Parse(symbols[0].ToString() + symbols[1].ToString()  + symbols[2].ToString() );
                PressureIncreased?.Invoke(currentPressure);
            }
            catch (Exception)
            {
                //ignored
            }
           

        }

        /// <summary>
        /// Takes effect on the loop's next 500 ms tick.
        /// </summary>
        [JsonRpcMethod]
        public void StartPulsometry(Pulsometry pulsometry)
        {
            CurrentPulsometry = pulsometry;
            isProcess = true;
        }
        /// <summary>
        /// This only stops the loop from acting. A sound that is already playing is not stopped
        /// here.
        /// </summary>
        [JsonRpcMethod]
        public void StopPulsometry()
        {
            isProcess = false;

        }

        /// <summary>
        /// Requires the arterial pressure provider, which the dummy constructor leaves null unless
        /// one is passed.
        /// </summary>
        public void StartPalpation(Pulsometry pulsometry)
        {
            arterialPressureDataProvider.StartPalpation(pulsometry);
        }

        public void StopPalpation()
        {
            arterialPressureDataProvider.StopArterialPressure();
        }

        [JsonRpcMethod]
        public Pulsometry GetPulsometry()
        {
            return CurrentPulsometry;
        }

        /// <summary>
        /// Checks every 500 ms, whether a pulsometry is in process or not.
        /// </summary>
        private void PressureIncreasedTask()
        {

            // Example with Diastolic 80 and Systolic 120: pressure 100 on dot 3 plays once, and
            // pressure 130 stops the sound. While the pressure stays out of range, "000" is sent
            // on every tick.
            while (!token.IsCancellationRequested)
            {
                
                if (isProcess)
                {
                   
                    // Out of range, or no valid dot: stop everything.
                    if (currentPressure < CurrentPulsometry.Diastolic || currentPressure > CurrentPulsometry.Systolic || currentDot == 0)
                    {
                        PlaySound(0);
               
                    }
                    // In range with a valid dot, start playing unless a sound already started.
                    // Because isPlaying is set, the next in-range ticks leave it playing.
                    if (!isPlaying)
                    {
                        if (currentPressure >= CurrentPulsometry.Diastolic && currentPressure <= CurrentPulsometry.Systolic && currentDot !=0 )
                        {
                            PlaySound(currentDot);
                        }
                    }

                }

                // Blocks the pool thread for the polling interval.
                Task.Delay(500).Wait();
            }
        }

        private void AuscultationDataProviderOnDotChanged(int dotId)
        {
            // Dots not listed in the configuration become 0, which the loop treats as out of
            // range.
            if (!ArterialPressureDotsConfiguration.Default.ArterialPressureDots.Exists(b=>b==dotId))
            {
                currentDot = 0;
                return;
            }
            else
            {
                currentDot = dotId;
            }
        }
        private void PlaySound(int dotId)
        {
            // Zero is handled here by stopping both players and sending "000", so the dotId == 0
            // branches in the switch below are never reached. The local player is shared with
            // the auscultation, so it is stopped only when this service played on it.
            if (dotId == 0)
            {
                if (isPlaying)
                {
                    SoundPlayer.StopSound();
                }
                isPlaying = false;
                ManyDevicesSoundPlayer.Stop();
                Send("000");
                return;

            }
          
            // Both the number and the path come from the single configured sound, so the dot id
            // matters here only in being nonzero.
            string soundNumber = ArterialPressureDotsConfiguration.Default.SoundPath.GetSoundNumber();
            string path = ArterialPressureDotsConfiguration.Default.SoundPath;

            // OnlyDevice only sends the number. WinLocalFourChannels uses the local player, and
            // WinRemote uses the configured devices. The two Dummy modes both send the number and
            // also play through one of the players.
            switch (playingSoundType)
            {
               
                case PlayingSoundType.OnlyDevice:
                    Send(soundNumber);
                    isPlaying = true;
                    break;
                case PlayingSoundType.WinLocalFourChannels:
                    if (dotId==0)
                    {
                        SoundPlayer.StopSound();
                        isPlaying = false;
                    }
                    else
                    {
                        SoundPlayer.StopSound();
                        SoundPlayer.PlaySound(path);
                        isPlaying = true;
                    }
                  
                    break;
                case PlayingSoundType.WinRemote:
                    if (dotId == 0)
                    {
                        ManyDevicesSoundPlayer.Stop();
                        isPlaying = false;
                    }
                    else
                    {
                        ManyDevicesSoundPlayer.Stop();
                        ManyDevicesSoundPlayer.PlaySound(path);
                        isPlaying = true;
                    }
                    break;
                case PlayingSoundType.WinLocalFourChannelsDummy:
                    Send(soundNumber);
                    ManyDevicesSoundPlayer.Stop();
                    ManyDevicesSoundPlayer.PlaySound(path);
                    isPlaying = true;
                    break;
                case PlayingSoundType.WinRemoteFourChannelsDummy:
                    Send(soundNumber);
                    SoundPlayer.StopSound();
                    SoundPlayer.PlaySound(path);
                    isPlaying = true;
                    break;
                default:
                    // An unlisted mode throws inside the background loop, which ends that task.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Send(string soundNum)
        {
            // The dummy provider takes precedence whenever it was supplied.
            if (dummyDataProvider != null)
            {
                dummyDataProvider.AddCommand( CommandCreator.CreateAuscultation(soundNum));
            }
            else
            {
                auscultationDataProvider.SendAuscultationSound(soundNum);
            }

        }
    }

}
