/*
 * Keeps the currently lit auscultation zone in CurrentState and turns each change into a backlight
 * command queued on the dummy data provider. TurnOff takes the same path with
 * AuscultationType.None.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy.AuscultationBacklight;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class AuscultationBacklightService : IAuscultationBacklightService
    {
        public AuscultationBacklight CurrentState { get; set; } = new AuscultationBacklight();

        private readonly IDummyDataProvider dataProvider;

        public AuscultationBacklightService(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }

        public void TurnOn(AuscultationType auscultationType)
        {
            CurrentState.AuscultationType = auscultationType;

            DataExchange();
        }

        public void TurnOff()
        {
            CurrentState.AuscultationType = AuscultationType.None;
            DataExchange();
        }

        private void DataExchange()
        {
            // Only the type goes into the command, and a command is queued on every call, even
            // when the type has not changed.
            dataProvider.AddCommand(CommandCreator.CreateAuskultationBacklightCommand(CurrentState.AuscultationType));

        }
    }
}
