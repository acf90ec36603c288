namespace Lanlaria.Medicine.Domain.Defibrillator
{
    /// <summary>
    /// Patient outcome states for defibrillator scenarios.
    /// </summary>
    public enum DefibrillatorPatientStates
    {
        Unknown,
        Resuscitation,
        Alive,
        Dead
    }
}
