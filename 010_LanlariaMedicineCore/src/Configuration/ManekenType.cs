/*
 * Two maneken kinds; implicit numbering makes Adult 0 and Child 1.
 */
namespace Lanlaria.Medicine.Core.Configuration
{
    public enum ManekenType
    {
        Adult,
        Child
    }
}
