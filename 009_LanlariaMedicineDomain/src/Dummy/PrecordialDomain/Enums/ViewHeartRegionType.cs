/*
 * Heart region view; Apex aliases Visible, and Normal is the default.
 */
namespace Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums
{
    public enum ViewHeartRegionType
    {
        Normal,
        Visible,
        Apex = Visible
    }
}
