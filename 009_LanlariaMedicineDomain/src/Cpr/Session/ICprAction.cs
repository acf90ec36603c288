/*
 * Contract for a CPR session action: AddData takes ManekenData and returns an ICprAction.
 */
using System.Collections.Generic;

namespace Lanlaria.Medicine.Domain.Cpr.Session
{
    public interface ICprAction
    {
        bool IsEnded { get; }
        IEnumerable<ManekenData> Data { get; }

        ICprAction AddData(ManekenData manekenData);
    }
}
