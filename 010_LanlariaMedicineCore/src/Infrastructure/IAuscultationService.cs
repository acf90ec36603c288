/*
 * Declares auscultation handling: the current model, a front or back lungs flag and a storage
 * worker manager. Calls choose the lung side and auscultation type, list pathologies and current
 * dots, select or clear a pathology, and switch lights per dot id or per auscultation type.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface IAuscultationService
    {
        AuscultationModel Auscultation { get; set; }

        bool IsForwardLungs { get; set; }

        StorageWorkerManager StorageWorkerManager { get; }

        void SetLugnsMode(bool isForwardLungs);

        void SetAuscultationType(AuscultationType auscultationType);

        List<Pathology> GetPathologies();

        List<Dot> GetCurrentDots();

        void SetPatology(Pathology pathology);

        void ResetSelectedPathology();

        void SetLightState(int dotId, bool isEnable);

        void SetLightStateByPathology(AuscultationType type, bool isEnable);
    }
}
