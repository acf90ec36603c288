/*
 * Pairs a signal kind with its fixed payload byte count, which CommandsParcer uses to slice each
 * record from a frame.
 */
namespace Lanlaria.Medicine.Core.DataProviders.Commands
{
    public class IncomingDummySignalInfo
    {
        public int BytesCount { get; set; }
        public IncomingDummySignal DummySignal { get; set; }

        public IncomingDummySignalInfo(IncomingDummySignal dummySignal, int dataCount)
        {
            DummySignal = dummySignal;
            BytesCount = dataCount;
        }
    }
}
