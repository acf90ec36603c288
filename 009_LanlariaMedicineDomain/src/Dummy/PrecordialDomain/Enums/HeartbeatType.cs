/*
 * Heartbeat kinds; the default value 0 is Defined, not NotDefined.
 */
namespace Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums
{
    public enum HeartbeatType
    {
        Defined,
        NotDefined,
        Strengthened
    }
}
