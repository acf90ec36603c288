/*
 * Contract for a pupil pathology of a set PathologyType: GetReactCommand derives a PupilState from
 * the current one and right and left changes; Counterbalanced carries PupilState values.
 */
using System;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public interface IPupilPathology
    {
        event Action<PupilState> Counterbalanced;
        PupilPathologyType PathologyType { get; set; }

        PupilState GetReactCommand(PupilState current, int rigthChange, int leftChange);
        void CounterbalanceEyes(PupilState current);
    }
}
