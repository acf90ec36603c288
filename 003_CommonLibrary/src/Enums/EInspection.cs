/*
 * Two inspection kinds, roentgenogram and electrocardiogram, numbered from zero.
 */
namespace CommonLibrary.Enums
{
    public enum EInspection // Обследование
    {
        Roentgenogram = 0,
        Electrocardiogram = 1,
    }
}
