namespace Lanlaria.Medicine.Domain.Dummy
{
    /// <summary>
    /// Cyanosis display levels, with Off as the default. The Core names Off None, NotBright Dark and
    /// MiddleBright Normal.
    /// </summary>
    public enum CyanosisType
    {
        Off,
        Bright,
        NotBright,
        MiddleBright,
        None = Off,
        Dark = NotBright,
        Normal = MiddleBright
    }
}
