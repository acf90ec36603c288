namespace SymeTix.Common.Enums
{
    /// <summary>
    /// Kind of a stored training; no member is named by the code, the value is stored as a number.
    /// </summary>
    public enum ETrainingType
    {
    }
}
