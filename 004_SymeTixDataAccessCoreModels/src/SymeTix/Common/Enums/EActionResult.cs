namespace SymeTix.Common.Enums
{
    /// <summary>
    /// Result of an action or of a mode, as the manikin's data provider reports it.
    /// </summary>
    public enum EActionResult
    {
        Success,
        Error,
        TooLow,
        TooHigh,
        NoAngle,
        JutOutLowerJaw,
        HeadTiltedBack,
        BackUp,
        OnSide,
        BackDown,
        NoBleeding
    }
}
