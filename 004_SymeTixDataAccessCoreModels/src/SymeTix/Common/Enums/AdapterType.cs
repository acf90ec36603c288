namespace SymeTix.Common.Enums
{
    /// <summary>
    /// Link to the manikin (USB/WIFI); stored as a number in the settings.
    /// </summary>
    public enum AdapterType
    {
        COM,
        WIRELESS
    }
}
