namespace Lanlaria.Medicine.Common.Models.Auscultation
{
    /// <summary>
    /// State of a dot of the selected pathology. AuscultationModel marks the touched dot with
    /// Coordinates (NewCoordinates for a New dot); the light names are the same states, so the lit
    /// dot is LightOn, or ArchedLightOff for a New dot.
    /// </summary>
    public enum ManipulationType
    {
        None,
        New,
        Coordinates,
        NewCoordinates,
        LightOff = None,
        LightOn = Coordinates,
        ArchedLightOn = New,
        ArchedLightOff = NewCoordinates
    }
}
