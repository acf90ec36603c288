/*
 * Checks that two sync sockets on one loopback port swap their data models. The responder and the
 * requester each set a different auscultation type in their own model, and the test waits until
 * each side's OnDataRecived handler has received the other side's type.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Core.DataProviders.SyncServices;
using Lanlaria.Medicine.Core.DataProviders.SyncServices.RequestResponse;
using Xunit;

namespace RobotPatient.Tests
{
    public class StationSyncTests
    {
        [Fact]
        public void TwoStationsExchangeTheirDataModels()
        {
            var port = NetworkTests.FreePort();
            using (var responder = new SyncResponceSoket("127.0.0.1", port))
            using (var requester = new SyncRequestSocket("127.0.0.1", port))
            {
                // Both start null, so the wait below keeps polling until each handler has fired at
                // least once.
                DataModel atResponder = null, atRequester = null;
                responder.OnDataRecived += model => atResponder = model;
                requester.OnDataRecived += model => atRequester = model;
                responder.DataModel.AuscultationModel.Type = AuscultationType.HeartInFront;
                requester.DataModel.AuscultationModel.Type = AuscultationType.Lungs;
                Assert.True(Wait.Until(() => atResponder?.AuscultationModel.Type == AuscultationType.Lungs
                    && atRequester?.AuscultationModel.Type == AuscultationType.HeartInFront));
            }
        }
    }
}
