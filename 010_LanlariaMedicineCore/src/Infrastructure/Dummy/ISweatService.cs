namespace Lanlaria.Medicine.Core.Infrastructure.Dummy
{
    /// <summary>
    /// Turns the mannequin's sweating on and off.
    /// </summary>
    public interface ISweatService : ISwitcherController
    {
    }
}
