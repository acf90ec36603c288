namespace Lanlaria.Medicine.Domain.Dummy
{
    /// <summary>
    /// Cyanosis display levels, with Off as the default.
    /// </summary>
    public enum CyanosisType
    {
        Off,
        Bright,
        NotBright,
        MiddleBright
    }
}
