namespace SymeTix.Common.Enums
{
    /// <summary>
    /// Kind of an act recorded in a training; no member is named by the code, the value is stored
    /// as a number.
    /// </summary>
    public enum EActType
    {
    }
}
