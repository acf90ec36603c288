namespace Lanlaria.Medicine.Domain.Defibrillator
{
    /// <summary>
    /// Patient outcome states for defibrillator scenarios, and the patient's age group.
    /// </summary>
    public enum DefibrillatorPatientStates
    {
        Unknown,
        Resuscitation,
        Alive,
        Dead,
        Adult,
        Child,
        Infant
    }
}
