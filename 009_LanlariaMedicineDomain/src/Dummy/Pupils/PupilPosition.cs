namespace Lanlaria.Medicine.Domain.Dummy.Pupils
{
    /// <summary>
    /// Pupil size state; Normal is the default.
    /// </summary>
    public enum PupilPosition
    {
        Normal,
        Open,
        Closed
    }
}
