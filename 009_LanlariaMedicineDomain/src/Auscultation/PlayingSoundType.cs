namespace Lanlaria.Medicine.Domain.Auscultation
{
    /// <summary>
    /// Ways auscultation sounds can be played; the second names are the Core's for the same ways.
    /// </summary>
    public enum PlayingSoundType
    {
        HardwarePlaying,
        DesktopPlaying,
        ManyDevicePlaying,
        ManyDeviceHardwarePlaying,
        OnePlayerHardwarePlaying,
        OnlyDevice = HardwarePlaying,
        WinLocalFourChannels = DesktopPlaying,
        WinRemote = ManyDevicePlaying,
        WinLocalFourChannelsDummy = ManyDeviceHardwarePlaying,
        WinRemoteFourChannelsDummy = OnePlayerHardwarePlaying
    }
}
