namespace Lanlaria.Medicine.Domain.Defibrillator
{
    /// <summary>
    /// How many ECG electrodes are attached. The defibrillator's frame and the Core name All Normal
    /// or ToChest and Partially WithoutLe or OnFront.
    /// </summary>
    public enum EcgElectrodeStates
    {
        None,
        Partially,
        All,
        Normal = All,
        ToChest = All,
        WithoutLe = Partially,
        OnFront = Partially
    }
}
