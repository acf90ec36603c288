/*
 * Serves JSON-RPC calls that choose an auscultation type and pathology and switch dot backlights.
 * It also reacts to dot events from either the hardware auscultation provider or the dummy
 * provider. Pathologies are loaded through StorageWorkerManager, which is built over the command
 * and query buses. SetAuscultationType must run first: until then Auscultation is null, and dot
 * events and sends do nothing. On each new dot the model is told the dot id; if it accepts it, the
 * current dot's sound is sent as a number to the mannequin, played locally, or played on
 * configured devices, as playingSoundType selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AustinHarris.JsonRpc;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.SoundPlayers;
using Lanlaria.Medicine.Domain.Auscultation;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Core.Services
{
    public class AuscultationService : IAuscultationService
    {
        /// <summary>
        /// Null until SetAuscultationType, and replaced by each later call to it.
        /// </summary>
        public AuscultationModel Auscultation { get; set; }
        public StorageWorkerManager StorageWorkerManager { get; }
        private readonly IAuscultationDataProvider dataProvider;
        private readonly PlayingSoundType playingSoundType;
        private readonly IDummyDataProvider dummyDataProvider;
        private SoundPlayer SoundPlayer { get; }
        private ManyDevicesSoundPlayer ManyDevicesSoundPlayer { get; }
        /// <summary>
        /// Sent when dot 0 arrives or the selected pathology is reset.
        /// </summary>
        private readonly string DefaultSoundNumber = "000";
        /// <summary>
        /// Set through SetLugnsMode.
        /// </summary>
        public bool IsForwardLungs { get; set; } = true;

        public AuscultationService(PlayingSoundType playingSoundType,
             ICommandBus commandBus, IQueryBus queryBus,
            IDummyDataProvider dummyDataProvider =null,
            IAuscultationDataProvider dataProvider=null)
        {
            this.playingSoundType = playingSoundType;
            this.dataProvider = dataProvider;
            this.dummyDataProvider = dummyDataProvider;
            StorageWorkerManager = new StorageWorkerManager(commandBus,queryBus);
            SoundPlayer = new SoundPlayer();
            ManyDevicesSoundPlayer = new ManyDevicesSoundPlayer();
            // Events come from the dummy provider only when no hardware provider is given. With
            // both, the hardware provider is used; with neither, no dot events arrive.
            if (dataProvider == null & dummyDataProvider != null)
            {
                dummyDataProvider.AuscultationReceived += DataProviderOnDotChanged;

            }
            else
            {
                if (dataProvider!=null)
                {
                    dataProvider.DotChanged += DataProviderOnDotChanged;
                }
                
            }
          
        }
        
        [JsonRpcMethod]
        public void SetLugnsMode(bool isForwardLungs)
        {
            IsForwardLungs = isForwardLungs;
        }

        /// <summary>
        /// Building a new model drops any previously selected pathology along with its dots.
        /// </summary>
        [JsonRpcMethod]
        public void SetAuscultationType(AuscultationType auscultationType)
        {
            var pathologys = StorageWorkerManager.GetPathologiesByAuscultationType(auscultationType);
            Auscultation = new AuscultationModel(auscultationType) { Pathologys = pathologys };

        }

        [JsonRpcMethod]
        public List<Pathology> GetPathologies()
        {
            if (Auscultation != null)
            {
                return Auscultation.Pathologys;
            }

            // Thrown when called before SetAuscultationType.
            throw new InvalidOperationException("Set auscultation type firstly!");
        }
        [JsonRpcMethod]
        public List<Dot> GetCurrentDots()
        {
          

            // Auscultation must already be set; otherwise this line throws NullReferenceException
            // rather than the exception below.
            if (Auscultation.SelectedPathology==null)
            {
                throw new Exception("Pathology is not selected!");
            }
            return Auscultation.SelectedPathology.Dots;
        }
        [JsonRpcMethod]
        public void SetPatology(Pathology pathology)
        {
            // Requires SetAuscultationType to have run, since Auscultation is dereferenced
            // directly.
            Auscultation.SetPathology(pathology);
        }
     

        [JsonRpcMethod]
        public void ResetSelectedPathology()
        {
            // Does nothing when no type or no pathology is selected, so no stop commands are sent.
            if (Auscultation?.SelectedPathology==null)
            {
                return;
            }
            Auscultation.SelectedPathology = null;
            // The old pathology's sound stops on the mannequin and on every player.
            Send(DefaultSoundNumber);
            SoundPlayer.StopSound();
            ManyDevicesSoundPlayer.Stop();
        }
        [JsonRpcMethod]
        public void SetLightState(int dotId, bool isEnable)
        {
            if (Auscultation?.SelectedPathology==null)
            {
                return;
            }

            // Every LightOn dot turns LightOff and every ArchedLightOff dot turns ArchedLightOn.
            // When enabling, the matching dot moves the other way. For example, dots 1 LightOn and
            // 2 LightOff with (2, true) become 1 off and 2 on, and (2, false) turns both off.
            foreach (var dot in Auscultation.SelectedPathology.Dots)
            {
                switch (dot.ManipulationType)
                {
                    case ManipulationType.LightOff:
                        if (isEnable && dot.DotId == dotId)
                        {
                            dot.ManipulationType =ManipulationType.LightOn;
                        }

                        break;
                    case ManipulationType.LightOn:
                        dot.ManipulationType =ManipulationType.LightOff;

                        break;
                    case ManipulationType.ArchedLightOn:
                        if (isEnable && dot.DotId == dotId)
                        {
                            dot.ManipulationType =ManipulationType.ArchedLightOff;
                        }

                        break;
                    case ManipulationType.ArchedLightOff:
                        dot.ManipulationType =ManipulationType.ArchedLightOn;

                        break;
                    default:
                        // Any other manipulation type throws, leaving the dots already visited in
                        // their changed state.
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Needs exactly one configured light for dotId, or Single throws. With no dummy
            // provider, the ?. skips the whole call, including that lookup.
            dummyDataProvider?.AddCommand(
                CommandCreator.CreateAuskultationBacklightCommand(AuscultationLightsConfiguration.Defalult.Dots
                        .Single(b => b.DotId == dotId).LightNumber,
                    isEnable));
        }
        [JsonRpcMethod]
        public void SetLightStateByPathology(AuscultationType type, bool isEnable)
        {
          

            // Enabling first resets each dot of the selected pathology to its unlit state,
            // LightOff or ArchedLightOn. Disabling leaves the dots unchanged.
            if (isEnable && Auscultation?.SelectedPathology!=null)
            {
                foreach (var dot in Auscultation.SelectedPathology.Dots)
                {
                    if (dot.ManipulationType == ManipulationType.LightOn)
                    {
                        dot.ManipulationType =ManipulationType.LightOff;
                    }
                    if (dot.ManipulationType == ManipulationType.ArchedLightOff)
                    {
                        dot.ManipulationType =ManipulationType.ArchedLightOn;
                    }

                }
            }
            
            // Lights the whole type, or sends AuscultationOff when disabling.
            dummyDataProvider?.AddCommand(
                isEnable
                    ? CommandCreator.CreateAuskultationBacklightCommand(type)
                    : CommandCreator.CreateAuskultationBacklightCommand(AuscultationType.AuscultationOff));
        }

        [JsonRpcMethod]
        private void DataProviderOnDotChanged(int dotId)
        {
            // Zero sends the default sound only while count is below 5. Any other event increments
            // count, so after five events zero stays silent until a play resets count.
            if (dotId == 0 & count<5)
            {
                Send(DefaultSoundNumber);
                count = 0;
            }
            else
            {
                count++;
            }
            // A repeated dot is ignored, although the count above has already changed. On start,
            // currentDot is 0, so an initial 0 event only sends the default sound.
            if (currentDot == dotId)
            {
                return;
            }

            // Stored even when no type is set yet, so that dot is ignored if it repeats after the
            // type is chosen.
            currentDot = dotId;
            if (Auscultation== null)
            {
                return;
            }
           

            // A dot the model does not accept leaves the current sound unchanged.
            if (!Auscultation.SetDotId(dotId))
            {
                return;
            }

            // Modes not listed here, including WinRemoteFourChannelsDummy, reach the default case
            // and throw from the event handler.
            switch (playingSoundType)
            {
                case PlayingSoundType.OnlyDevice:
                    if (dotId == 0)
                    {
                        // The zero branch above has already sent the default sound when count
                        // allowed it.
                        return;
                    }
                    // Plays only when the current dot lists this id among its DummyId labels.
                    if (Auscultation.CurrentDot.DummyId.Exists(b=>b.Label==dotId))
                    {
                        Send(Auscultation.CurrentDot?.Sound.GetSoundNumber());
                        // Resetting count lets later zero events send the default sound again.
                        count = 0;
                    }
                    break;
                case PlayingSoundType.WinLocalFourChannels:
                    if (dotId == 0)
                    {
                       
                        SoundPlayer.StopSound();
                        return;
                    }
                    if (Auscultation.CurrentDot.DummyId.Exists(b=>b.Label==dotId))
                    {
                        SoundPlayer.StopSound();

                        SoundPlayer.PlaySound(Auscultation.CurrentDot?.Sound.Path);
                        count = 0;
                    }
                    break;
                case PlayingSoundType.WinRemote:
                    if (dotId == 0)
                    {
                        ManyDevicesSoundPlayer.Stop();
                        return;
                    }
                    if (Auscultation.CurrentDot.DummyId.Exists(b=>b.Label==dotId))
                    {

                        ManyDevicesSoundPlayer.Stop();
                        ManyDevicesSoundPlayer.PlaySound(Auscultation.CurrentDot?.Sound.Path);
                        count = 0;
                    }
                    break;
                case PlayingSoundType.WinLocalFourChannelsDummy: 
                    if (dotId == 0)
                    {
                        Send(DefaultSoundNumber);
                        ManyDevicesSoundPlayer.Stop();
                        return;
                    }
                    if (Auscultation.CurrentDot.DummyId.Exists(b=>b.Label==dotId))
                    {
                        Send(Auscultation.CurrentDot?.Sound.GetSoundNumber());
                        ManyDevicesSoundPlayer.Stop();
                        ManyDevicesSoundPlayer.PlaySound(Auscultation.CurrentDot?.Sound.Path);
                        count = 0;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Number of events since the last play or default send; this limits the repeated sends for
        /// dot 0.
        /// </summary>
        private int count;
        /// <summary>
        /// Last dot id received; it starts at 0.
        /// </summary>
        private int currentDot;
        private void Send(string number)
        {
            // Sends nothing until an auscultation type is set.
            if (Auscultation==null)
            {
                return;
            }
            if (dataProvider==null)
            {
                dummyDataProvider.AddCommand( CommandCreator.CreateAuscultation(number));
            }
            else
            {
                dataProvider.SendAuscultationSound(number);
            }
        }



    }
}
