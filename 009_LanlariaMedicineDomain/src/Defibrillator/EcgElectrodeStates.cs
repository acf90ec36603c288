namespace Lanlaria.Medicine.Domain.Defibrillator
{
    /// <summary>
    /// How many ECG electrodes are attached.
    /// </summary>
    public enum EcgElectrodeStates
    {
        None,
        Partially,
        All
    }
}
