/*
 * Carries a command for the hardware: a dummy command object, a one-byte id and a byte payload.
 */
using Lanlaria.Medicine.Core.DataProviders.Commands;

namespace Lanlaria.Medicine.Core
{
    public class OutgoingHardwareCommand
    {
        public OutgoingDummyCommand OutgoingDummyCommand { get; set; }
        
        public byte  Id {get; set; }
        public byte[] Data  { get; set; }  
    }
}
