/*
 * Defines a provider contract. The provider receives raw bytes from a hardware adapter, sends mode
 * numbers and reset commands, and can switch or reconnect the adapter. It reports mode changes,
 * performed actions with results, mode and cycle completion, battery charge and time through
 * events.
 */
using SymeTix.Common.Enums;

namespace SymeTix.Core.Infrastructure.Providers
{
    public interface IGrishaDataProvider
    {
        event System.Action<int> OnChangeMode;
        event System.Action<EActionType, EActionResult> OnPerformAction;
        event System.Action<EActionResult> OnFinishMode;
        event System.Action<EActionResult> OnFinishCycle;
        event System.Action<int> OnChangeBatteryCharge;
        event System.Action<int, int> OnChangeTime;

        void HardwareAdapterOnRecieved(byte[] bytes);
        void HardwareAdapterOnSend(byte modeNumber);
        void SendResetMode();
        void ChangeHardwareAdapter(AdapterType adapterType);
        void Reconnect();
        AdapterType GetCurrentAdapterType();
    }
}
