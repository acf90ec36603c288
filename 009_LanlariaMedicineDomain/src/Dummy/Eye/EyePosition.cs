namespace Lanlaria.Medicine.Domain.Dummy.Eye
{
    /// <summary>
    /// Eyelid position, with None as the default. OpenEye and CloseEye are the Core's names for
    /// Open and Close; Blink is the position of a blink.
    /// </summary>
    public enum EyePosition
    {
        None,
        Open,
        Close,
        Blink,
        OpenEye = Open,
        CloseEye = Close
    }
}
