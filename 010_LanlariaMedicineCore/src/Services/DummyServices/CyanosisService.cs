/*
 * Maps a cyanosis level to a brightness byte taken from the dummy configuration and queues one
 * cyanosis command per call. ResetCyanosis and CyanosisType.None both send brightness 0.
 */
using System;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Dummy;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class CyanosisService : ICyanosisService, IDisposable
    {
        private readonly IDummyDataProvider dataProvider;
        private byte currentBrithness;

        public bool IsTurnedOn { get; set; }

        private readonly DummyConfiguration config = DummyConfiguration.Default;




        public CyanosisService(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }

        public void ResetCyanosis()
        {
            IsTurnedOn = false;
            // Reset also clears IsTurnedOn, which SetCyanosis leaves as it is.
            currentBrithness = 0;
            dataProvider.AddCommand(CommandCreator.CreateCyanosisCommand(currentBrithness));
        }

        public void SetCyanosis(CyanosisType type)
        {
            switch (type)
            {
                case CyanosisType.None:
                    currentBrithness = 0;
                    break;
                case CyanosisType.Bright:
                    // The configured values are cast to byte, so only values from 0 to 255 reach
                    // the device unchanged; a value of 300 would be sent as 44.
                    currentBrithness = (byte) config.BrigthValue;
                    break;
                case CyanosisType.Dark:
                    currentBrithness = (byte)config.NotBrigthValue;
                    break;
                case CyanosisType.Normal:
                    currentBrithness = (byte)config.MiddleBrigthValue;
                    break;
                default:
                    // Any other enum value throws before the brightness is changed or a command is
                    // queued.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
            dataProvider.AddCommand(CommandCreator.CreateCyanosisCommand(currentBrithness));
        }





        public void Dispose()
        {
        }
    }
}
