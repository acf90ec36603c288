namespace Lanlaria.Medicine.Domain.Dummy.Eye
{
    /// <summary>
    /// Eyelid position, with None as the default.
    /// </summary>
    public enum EyePosition
    {
        None,
        Open,
        Close
    }
}
