namespace Lanlaria.Medicine.Domain.Auscultation
{
    /// <summary>
    /// Ways auscultation sounds can be played.
    /// </summary>
    public enum PlayingSoundType
    {
        HardwarePlaying,
        DesktopPlaying,
        ManyDevicePlaying,
        ManyDeviceHardwarePlaying,
        OnePlayerHardwarePlaying
    }
}
