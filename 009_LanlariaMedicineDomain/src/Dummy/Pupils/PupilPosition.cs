namespace Lanlaria.Medicine.Domain.Dummy.Pupils
{
    /// <summary>
    /// Pupil size state; Normal is the default. The pupil commands name Normal NotChanged, a dilated
    /// (Open) pupil Out and a narrowed (Closed) one In.
    /// </summary>
    public enum PupilPosition
    {
        Normal,
        Open,
        Closed,
        NotChanged = Normal,
        Out = Open,
        In = Closed
    }
}
