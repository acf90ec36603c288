namespace SymeTix.Common.Enums
{
    /// <summary>
    /// Action performed on the manikin.
    /// </summary>
    public enum EActionType
    {
        Compression,
        Ivl,
        PrecardialPunch,
        XiphoidFracture,
        RibFracture,
        PainShock,
        HeadMove,
        Turn,
        EyesState,
        Bleeding
    }
}
