/*
 * Two diagnostic kinds, auscultation and inspection, numbered from zero.
 */
namespace CommonLibrary.Enums
{
    public enum EDiagnostics // Диагностика
    {
        Auscultation = 0,
        Inspection = 1,
    }
}
