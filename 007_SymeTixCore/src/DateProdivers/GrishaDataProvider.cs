/*
 * Talks to the mannequin over a serial port or TCP, turning incoming byte frames into typed events
 * and sending mode-select commands back. The constructor reads the shared configuration to build
 * the adapter and to fix the scenario count, which later decides how several result codes are
 * read. Received chunks pass through HardwareAdapterOnRecieved, which joins each chunk with bytes
 * left over from the previous one, cuts out frames that start with 0xB1 and checks each checksum.
 * Valid frames go to InvokeReceivedCommand, which raises the matching event. The partial buffer,
 * the command buffer and the adapter are instance fields shared across calls.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Core.Utils;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Abstractions.HardwareAbstractions;
using Drabevex.Medicine.Network.Adapters;
using Drabevex.Medicine.Network.Utils;
using SymeTix.Common.Enums;
using SymeTix.Core.Configuration;
using SymeTix.Core.Infrastructure.Providers;
using Serilog;

namespace SymeTix.Core.DateProdivers
{
    public class GrishaDataProvider : IGrishaDataProvider
    {
        private readonly ILogger logger;
        /// <summary>
        /// Holds the tail of the previous chunk that did not yet form a whole frame; partialIndex
        /// counts how many of its 6 bytes are in use.
        /// </summary>
        private byte[] partialCommand = new byte[6];
        /// <summary>
        /// Reused for every parsed frame. A frame is the start byte, the length byte and that many
        /// further bytes, so these 6 bytes cap the length byte at 4.
        /// </summary>
        private byte[] command = new byte[6];
        private const byte ReceiveByte = 0xB1;
        private const byte SendByte = 0xAA;
        /// <summary>
        /// Scenario count from the version configuration; values below 9 select the simpler result
        /// encoding in InvokeReceivedCommand.
        /// </summary>
        private readonly short modeCount;
        private IHardwareAdapter hardwareAdapter;
        private AdapterType currentAdapterType;
        private int partialIndex;
        private byte[] checkCRC8;
        private int size;
        public event Action<int> OnChangeMode;
        public event Action<EActionResult> OnFinishMode;
        public event Action<EActionResult> OnFinishCycle;
        public event Action<int> OnChangeBatteryCharge;
        public event Action<int, int> OnChangeTime;
        public event Action<EActionType, EActionResult> OnPerformAction;

        public GrishaDataProvider(ILogger logger)
        {
            this.logger = logger;
            ChangeHardwareAdapter(SymeTixConfiguration.Default.ConnectionType);
            // Needs Default to have a VersionConfiguration; when it is null this line throws a
            // NullReferenceException after the adapter has already been built.
            modeCount = (short) SymeTixConfiguration.Default.VersionConfiguration.ScenarioCount;
        }

        public void HardwareAdapterOnRecieved(byte[] bytes)
        {
            // Null or empty chunks are ignored and leave any buffered partial bytes untouched.
            if (bytes.IsNullOrEmpty()) return;

            try
            {
                // The buffered tail goes first, then the new chunk: with 2 bytes left over and 4
                // arriving, received holds 6 bytes in arrival order.
                var received = new byte[partialIndex + bytes.Length];
                Array.Copy(partialCommand, received, partialIndex);
                Array.Copy(bytes, 0, received, partialIndex, bytes.Length);
                partialIndex = 0;

                int lastIndex = 0;
                // Fewer than 5 bytes are not scanned at all; lastIndex stays 0, so everything is
                // kept for the next chunk.
                if (received.Length >= 5)
                {
                    // Stops one byte short of the end because a start byte needs the following
                    // length byte to be read.
                    for (int i = 0, count = received.Length; i < count - 1; i++)
                    {
                        if (received[i] == ReceiveByte)
                        {
                            int frameStartIndex = i;
                            int payloadLength = received[i + 1];
                            i++;
                            // The empty loop moves i forward one byte per counted length, stopping
                            // at the end of the buffer. When the frame is complete, i ends on its
                            // last byte, the checksum.
                            for (; payloadLength != 0 && i + 1 < count; payloadLength--, i++)
                            { }

                            // A frame cut off by the end of the buffer ends the scan. lastIndex
                            // still points after the last complete frame, so the cut frame is kept
                            // from its start byte onward.
                            if (payloadLength != 0)
                                break;

                            // Example: B1 04 01 03 00 cs starting at index 0 leaves i at 5. Size
                            // is then 6, and the checksum in byte 5 is compared against the first
                            // 5 bytes, start and length bytes included.
                            size = i - frameStartIndex + 1;
                            checkCRC8 = new byte[size - 1];
                            // A length byte above 4 makes size exceed the 6-byte command buffer,
                            // so this copy throws and the catch below drops all buffered bytes.
                            Array.Copy(received, frameStartIndex, this.command, 0, size);
                            Array.Copy(this.command, 0, checkCRC8, 0, size - 1);

                            if (this.command[size -1] == ChecksumHelper.ComputeChecksumByTable(checkCRC8))
                            {
                                logger.Information("__INPUT__ <= " + BitConverter.ToString(this.command));
                                InvokeReceivedCommand(this.command);
                            }
                            else
                            {
                                logger.Information("Checksum failed");
                            }
                            
                            // The frame is consumed whether or not its checksum matched, so a
                            // corrupt frame is discarded rather than retried; the loop increment
                            // then steps past it.
                            lastIndex = i + 1;
                        }
                    }
                }

                // Bytes after the last consumed frame become the new partial buffer, including
                // bytes before any start byte. More than 6 such bytes make the copy throw, and the
                // catch drops them.
                if (received.Length > lastIndex)
                {
                    partialIndex = received.Length - lastIndex;
                    Array.Copy(received, lastIndex, partialCommand, 0, partialIndex);
                }
            }
            catch (Exception e)
            {
                // Any exception clears the buffer so the next chunk starts fresh.
                partialIndex = 0;
                logger.Error(e.Message);
            }
        }

        public void HardwareAdapterOnSend(byte modeNumber)
        {
            // Outgoing commands are three bytes, 0xAA, 0xBB and the mode number, with no length or
            // checksum. Nothing is sent while hardwareAdapter is null, but the log line is still
            // written.
            var command = new byte[] { SendByte, 0xBB, modeNumber };
            hardwareAdapter?.Send(command);
            logger.Information($"__OUTPUT__ => {BitConverter.ToString(command)}, mode number is {modeNumber}");
        }

        public void SendResetMode()
        {
            // Sends mode number 68 through the same three-byte command.
            HardwareAdapterOnSend(68);
        }

        public void ChangeHardwareAdapter(AdapterType adapterType)
        {
            // Only a connected adapter is disconnected. The old adapter object is then replaced,
            // or kept as it is when the type is neither COM nor WIRELESS.
            if (hardwareAdapter != null && hardwareAdapter.ConnectionState == EConnectionState.Connected)
            {
                hardwareAdapter.Disconnect();
            }

            currentAdapterType = adapterType;
            if (adapterType == AdapterType.COM)
            {
                // When the configured port is not among the system port names, the last listed
                // port replaces it in the shared configuration. This change stays in memory
                // because Save is not called, so the file keeps the old name.
                if (!IsComPortAvailable(SymeTixConfiguration.Default.ComPort))
                {
                    SymeTixConfiguration.Default.ComPort = GetAvailableComPort();
                }

                // GetAvailableComPort returns null when no serial ports exist, which leads to the
                // else branch.
                if (SymeTixConfiguration.Default.ComPort != null)
                {
                    hardwareAdapter =
                        new SerialPortDataAdapter(new SerialPortConnectionInfo(SymeTixConfiguration.Default.ComPort,
                            SymeTixConfiguration.Default.BaudRate));
                    hardwareAdapter.OnDataReceived += HardwareAdapterOnRecieved;

                    logger.Information("Com port adapter is " + ((hardwareAdapter.ConnectionState == EConnectionState.Connected)
                                              ? "connected"
                                              : "not connected"));
                }
                else
                {
                    // With no serial ports present the adapter is null, so a later send goes nowhere.
                    hardwareAdapter = null;
                    logger.Error("Current com port is null!");
                }
            }
            else if (adapterType == AdapterType.WIRELESS)
            {
                hardwareAdapter =
                    new TcpClientDataAdapter(
                        new TcpConnectionInfo(IPAddress.Parse(SymeTixConfiguration.Default.DummyIp),
                            SymeTixConfiguration.Default.DummyPort));
                hardwareAdapter.OnDataReceived += HardwareAdapterOnRecieved;

                logger.Information("Tcp adapter is " + ((hardwareAdapter.ConnectionState == EConnectionState.Connected)
                                          ? "connected"
                                          : "not connected"));
            }
        }

        /// <summary>
        /// An exact, case-sensitive match against the names from SerialPort.GetPortNames.
        /// </summary>
        private bool IsComPortAvailable(string comPort) => SerialPort.GetPortNames().Contains(comPort);

        private string GetAvailableComPort() => SerialPort.GetPortNames().LastOrDefault();

        public void Reconnect()
        {
            // Rebuilds the adapter of the current type, rereading port, baud rate, address and TCP
            // port from the configuration.
            ChangeHardwareAdapter(currentAdapterType);
        }

        public AdapterType GetCurrentAdapterType()
        {
            return currentAdapterType;
        }

        /// <summary>
        /// Returns the low nibble, for example 0x3C gives 0x0C; GetHighNibble gives 0x03.
        /// </summary>
        private byte GetLowNibble(byte value)
        {
            return (byte)(0x0F & value);
        }

        private byte GetHighNibble(byte value)
        {
            return (byte)((0xF0 & value) >> 4);
        }

        private static bool GetBitValue(byte value, int bitNumber)
        {
            // Bit 0 is the least significant, so for 0x04 bit 2 is true.
            return ((value >> bitNumber) & 0x01) == 1;
        }

        private void InvokeReceivedCommand(byte[] bytes)
        {
            // After the start and length bytes, byte 2 is the message type and byte 3 the value;
            // unknown types match no case and raise nothing.
            byte messageType = bytes[2];
            switch (messageType)
            {
                case 0x01:
                    int modeId = bytes[3];
                    OnChangeMode?.Invoke(modeId);
                    logger.Information($"Parsed command: Mode Change, mode ID: {modeId}");
                    break;
                case 0x02:
                    int compressionResult = bytes[3];
                    // Versions with fewer than 9 scenarios report compression as pass or fail, so
                    // any value other than 0x01 becomes Error. Larger versions send 0x01, 0x02 or
                    // 0x03 for Success, TooLow and TooHigh, and raise nothing for other values.
                    if (modeCount < 9)
                    {
                        var compressionActionResult = compressionResult == 0x01 ? EActionResult.Success : EActionResult.Error;
                        OnPerformAction?.Invoke(EActionType.Compression, compressionActionResult);
                        logger.Information($"Parsed command: Compression, result: {compressionActionResult}");
                    }
                    else
                    {
                        if (compressionResult == 0x01)
                        {
                            OnPerformAction?.Invoke(EActionType.Compression, EActionResult.Success);
                            logger.Information($"Parsed command: Compression, result: {EActionResult.Success}");
                        }
                        else if (compressionResult == 0x02)
                        {
                            OnPerformAction?.Invoke(EActionType.Compression, EActionResult.TooLow);
                            logger.Information($"Parsed command: Compression, result: {EActionResult.TooLow}");
                        }
                        else if (compressionResult == 0x03)
                        {
                            OnPerformAction?.Invoke(EActionType.Compression, EActionResult.TooHigh);
                            logger.Information($"Parsed command: Compression, result: {EActionResult.TooHigh}");
                        }
                    }
                    break;
                case 0x03:
                    int ivlResult = bytes[3];
                    // Same two encodings as compression, applied to ventilation results.
                    if (modeCount < 9)
                    {
                        var ivlActionResult = ivlResult == 0x01 ? EActionResult.Success : EActionResult.Error;
                        OnPerformAction?.Invoke(EActionType.Ivl, ivlActionResult);
                        logger.Information($"Parsed command: Ivl, result: {ivlActionResult}");
                    }
                    else
                    {
                        if (ivlResult == 0x01)
                        {
                            OnPerformAction?.Invoke(EActionType.Ivl, EActionResult.Success);
                            logger.Information($"Parsed command: Ivl, result: {EActionResult.Success}");
                        }
                        else if (ivlResult == 0x02)
                        {
                            OnPerformAction?.Invoke(EActionType.Ivl, EActionResult.TooLow);
                            logger.Information($"Parsed command: Ivl, result: {EActionResult.TooLow}");
                        }
                        else if (ivlResult == 0x03)
                        {
                            OnPerformAction?.Invoke(EActionType.Ivl, EActionResult.TooHigh);
                            logger.Information($"Parsed command: Ivl, result: {EActionResult.TooHigh}");
                        }
                    }
                    break;
                case 0x04:
                    int punchResult = bytes[3];
                    // 0x00, 0x01 and 0x02 map to Error, Success and TooHigh; other values raise no
                    // event.
                    if (punchResult == 0)
                    {
                        OnPerformAction?.Invoke(EActionType.PrecardialPunch, EActionResult.Error);
                        logger.Information($"Parsed command: PrecardialPunch, result: {EActionResult.Error}");

                    }
                    else if (punchResult == 0x01)
                    {
                        OnPerformAction?.Invoke(EActionType.PrecardialPunch, EActionResult.Success);
                        logger.Information($"Parsed command: PrecardialPunch, result: {EActionResult.Success}");
                    }
                    else if (punchResult == 0x02)
                    {
                        OnPerformAction?.Invoke(EActionType.PrecardialPunch, EActionResult.TooHigh);
                        logger.Information($"Parsed command: PrecardialPunch, result: {EActionResult.TooHigh}");
                    }
                    break;
                case 0x05:
                    int fractureResult = bytes[3];
                    // Each code names a different injury, all reported as Success; 0x00 and values
                    // above 0x03 raise nothing.
                    if (fractureResult == 0x01)
                    {
                        OnPerformAction?.Invoke(EActionType.XiphoidFracture, EActionResult.Success);
                        logger.Information($"Parsed command: XiphoidFracture, result: {EActionResult.Success}");
                    }
                    else if (fractureResult == 0x02)
                    {
                        OnPerformAction?.Invoke(EActionType.RibFracture, EActionResult.Success);
                        logger.Information($"Parsed command: RibFracture, result: {EActionResult.Success}");
                    }
                    else if (fractureResult == 0x03)
                    {
                        OnPerformAction?.Invoke(EActionType.PainShock, EActionResult.Success);
                        logger.Information($"Parsed command: PainShock, result: {EActionResult.Success}");
                    }
                    break;
                case 0x06:
                    int headMovementResult = bytes[3];
                    // Below 9 scenarios the value is a head position code from 0 to 2. Otherwise
                    // 0x01 is Success and every other value, 0x00 included, is reported as
                    // JutOutLowerJaw.
                    if (modeCount < 9)
                    {
                        if (headMovementResult == 0x00)
                        {
                            OnPerformAction?.Invoke(EActionType.HeadMove, EActionResult.NoAngle);
                            logger.Information($"Parsed command: HeadMove, result: {EActionResult.NoAngle}");
                        }
                        else if (headMovementResult == 0x01)
                        {
                            OnPerformAction?.Invoke(EActionType.HeadMove, EActionResult.JutOutLowerJaw);
                            logger.Information($"Parsed command: HeadMove, result: {EActionResult.JutOutLowerJaw}");
                        }
                        else if (headMovementResult == 0x02)
                        {
                            OnPerformAction?.Invoke(EActionType.HeadMove, EActionResult.HeadTiltedBack);
                            logger.Information($"Parsed command: HeadMove, result: {EActionResult.HeadTiltedBack}");
                        }
                    }
                    else
                    {
                        var actionResult = headMovementResult == 0x01 ? EActionResult.Success : EActionResult.JutOutLowerJaw;
                        OnPerformAction?.Invoke(EActionType.HeadMove, actionResult);
                        logger.Information($"Parsed command: HeadMove, result: {actionResult}");
                    }
                    break;
                case 0x07:
                    int bodyPositionResult = bytes[3];
                    // Codes 0 to 2 map to BackUp, OnSide and BackDown under the Turn action type,
                    // whatever the scenario count.
                    if (bodyPositionResult == 0x00)
                    {
                        OnPerformAction?.Invoke(EActionType.Turn, EActionResult.BackUp);
                        logger.Information($"Parsed command: BodyPosition, result: {EActionResult.BackUp}");

                    }
                    else if (bodyPositionResult == 0x01)
                    {
                        OnPerformAction?.Invoke(EActionType.Turn, EActionResult.OnSide);
                        logger.Information($"Parsed command: BodyPosition, result: {EActionResult.OnSide}");
                    }
                    else if (bodyPositionResult == 0x02)
                    {
                        OnPerformAction?.Invoke(EActionType.Turn, EActionResult.BackDown);
                        logger.Information($"Parsed command: BodyPosition, result: {EActionResult.BackDown}");
                    }
                    break;
                case 0x08:
                    int eyesStateResult = bytes[3];
                    // Only 0x01 counts as Success; every other value is reported as Error.
                    var state = eyesStateResult == 0x01 ? EActionResult.Success : EActionResult.Error;
                    OnPerformAction?.Invoke(EActionType.EyesState, state);
                    logger.Information($"Parsed command: EyesState, result: {state}");
                    break;
                case 0x09:
                    int bloodingResult = bytes[3];
                    if (bloodingResult == 0)
                    {
                        OnPerformAction?.Invoke(EActionType.Bleeding, EActionResult.NoBleeding);
                        logger.Information($"Parsed command: Bleeding, result: {EActionResult.NoBleeding}");
                    }
                    else if (bloodingResult == 0x01)
                    {
                        // Codes 0x01 and 0x02 swap meaning with the scenario count: with 9 or
                        // more, 0x01 is Success and 0x02 is Error, and below 9 it is the reverse.
                        var has2BeriBeriTrainings = modeCount < 9;
                        var actionResult = !has2BeriBeriTrainings ? EActionResult.Success : EActionResult.Error;
                        OnPerformAction?.Invoke(EActionType.Bleeding, actionResult);
                        logger.Information($"Parsed command: Bleeding, result: {actionResult}");
                    }
                    else if (bloodingResult == 0x02)
                    {
                        var has2BeriBeriTrainings = modeCount < 9;
                        var bleedingState = has2BeriBeriTrainings ? EActionResult.Success : EActionResult.Error;
                        OnPerformAction?.Invoke(EActionType.Bleeding, bleedingState);
                        logger.Information($"Parsed command: Bleeding, result: {bleedingState}");
                    }
                    break;
                case 0x0A:
                    int finishModeResult = bytes[3];
                    // The value is a bit field read as two independent pairs: 0x02 or else 0x04
                    // ends the mode, and 0x08 or else 0x10 ends the cycle. For example, 0x0A gives
                    // mode Success and cycle Success, and 0x14 gives mode Error and cycle Error.
                    // When both bits of a pair are set, the success bit wins.
                    if ((finishModeResult & 0x02) > 0)
                    {
                        OnFinishMode?.Invoke(EActionResult.Success);
                        logger.Information($"Parsed command: Finish mode, result: {EActionResult.Success}");
                    }
                    else if ((finishModeResult & 0x04) > 0)
                    {
                        OnFinishMode?.Invoke(EActionResult.Error);
                        logger.Information($"Parsed command: Finish mode, result: {EActionResult.Error}");
                    }

                    if ((finishModeResult & 0x08) > 0)
                    {
                        OnFinishCycle?.Invoke(EActionResult.Success);
                        logger.Information($"Parsed command: Finish cycle, result: {EActionResult.Success}");
                    }
                    else if ((finishModeResult & 0x10) > 0)
                    {
                        OnFinishCycle?.Invoke(EActionResult.Error);
                        logger.Information($"Parsed command: Finish cycle, result: {EActionResult.Error}");
                    }
                    break;
                case 0x0B:
                    int batteryCharge = bytes[3];
                    OnChangeBatteryCharge?.Invoke(batteryCharge);
                    logger.Information($"Parsed command: battery charge, result: {batteryCharge}");
                    break;
                case 0x0C:
                    // Bytes 3 and 4 form a 16-bit count with byte 3 as the high byte, because the
                    // reversed array is read little-endian on little-endian machines; 0x01 0x2C
                    // gives 300.
                    int time = BitConverter.ToInt16(new byte[] { bytes[4], bytes[3] }, 0);
                    // 300 gives 5 minutes and a remainder of 0, logged as 05:00. Below 60, as with
                    // 45, minutes is 0 and the value passes through unchanged as 00:45.
                    var minutes = time / 60;

                    if (minutes > 0)
                    {
                        time %= 60;
                    }

                    OnChangeTime?.Invoke(minutes, time);
                    logger.Information($"Parsed command: time, result: {minutes:00}:{time:00}");
                    break;
            }
        }
    }
}
