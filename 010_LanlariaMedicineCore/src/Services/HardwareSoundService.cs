/*
 * Passes sound playback to the dummy as queued sound commands, where each sound is identified by a
 * number and number 0 is used to stop.
 */
using System;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.DataProviders.Commands;
namespace Lanlaria.Medicine.Core.Services
{
    public class HardwareSoundService : IHardwareSoundService
    {
        private readonly IDummyDataProvider dataProvider;

        public HardwareSoundService(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }
        public void Play(string soundName, bool repeatable)
        {
          // The name must be an integer string: Convert.ToInt32 throws FormatException for other
          // text and returns 0 for null.
          dataProvider.AddCommand(CommandCreator.CreateSoundCommand(Convert.ToInt32(soundName), repeatable));
        }
        public void Stop()
        {
            dataProvider.AddCommand(CommandCreator.CreateSoundCommand(0, false));
		}
    }
}
