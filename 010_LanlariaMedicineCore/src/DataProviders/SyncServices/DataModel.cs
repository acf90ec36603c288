/*
 * Auscultation state that the sync sockets exchange with their peer as JSON.
 */
using Lanlaria.Medicine.Domain.Auscultation;

namespace Lanlaria.Medicine.Core.DataProviders.SyncServices
{
    public class DataModel
    {
        public AuscultationModel AuscultationModel { get; set; } = new AuscultationModel();
    }
}
