/*
 * Raises DotChanged with an integer and sends an auscultation sound identified by a string number.
 */
using System;

namespace Lanlaria.Medicine.Core.Infrastructure.Providers
{
    public interface IAuscultationDataProvider
    {
        event Action<int> DotChanged;

        void SendAuscultationSound(string number);
    }
}
