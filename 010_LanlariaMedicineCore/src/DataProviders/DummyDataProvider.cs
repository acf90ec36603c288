/*
 * Links the application to a manikin through a hardware adapter in both directions. Callers queue
 * outgoing commands with AddCommand. A long-running loop wakes about every 25 ms and, while the
 * adapter is connected, packs everything queued into one frame: 0xB1, a length byte, the id and
 * data of each command, and a checksum. Incoming frames that start with 0xA1 and whose checksum
 * comes out zero are split into commands, reduced to one per signal type and turned into typed
 * events. Availability follows the adapter's connection state and is reported through
 * AvailabilityChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Cpr;
using Lanlaria.Medicine.Domain.Dummy;
using Lanlaria.Medicine.Domain.Dummy.BatteryCharge;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Abstractions.HardwareAbstractions;
using Drabevex.Medicine.Network.Extensions;
using ILogger = Serilog.ILogger;

namespace Lanlaria.Medicine.Core.DataProviders
{
    public class DummyDataProvider : IDummyDataProvider
    {
        public event Action<Illumination> IlluminationReceived;
        public event Action<ManekenData> CprReceived;
        public event Action<DummyState> DummyStateChanged;
        public event Action<int> PumpPressureReceived;
        public event Action<PulseVoltage> PulseVoltageReceived;
        public event Action<BatteryState> BatteryСhargeReceived;
        public event Action<int> ArterialPressureReceived;
        public event Action<int> AuscultationReceived;
        public event Action<int> VideoNumberReceived;

        public event Action<bool> AvailabilityChanged;
        public bool IsAvailable => hardwareAdapter.ConnectionState == EConnectionState.Success;

        public DummyDataProvider(IHardwareAdapter adapter, ILogger logger)
        {
            hardwareAdapter = adapter;
            this.logger = logger;

            AvailabilityChanged?.Invoke(IsAvailable);

            hardwareAdapter.OnConnectionStateChanged += HardwareAdapterOnConnectionStateChanged;
            hardwareAdapter.OnDataReceived += HardwareAdapterOnRecieved;

            // The token and both lists must exist before the loop starts, because Send reads them
            // on its own thread.
            cancellationToken = new CancellationTokenSource();

            commands = new List<OutgoingHardwareCommand>();
            temporaryCommandStorage = new List<OutgoingHardwareCommand>();

            Task.Factory.StartNew(Send, null, cancellationToken.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);

            // This command is queued like any caller's command, so it goes out in the first batch
            // once the adapter is connected.
            AddCommand(CommandCreator.CreateDebugCommand(debugEnabled: false));
        }

        private void HardwareAdapterOnConnectionStateChanged()
        {
            if (hardwareAdapter.ConnectionState == EConnectionState.Success)
            {
                logger.Information("Reconnection was successfully");
            }
            else
            {
                logger.Warning("Connection failed");
            }

            AvailabilityChanged?.Invoke(IsAvailable);
        }

        public void AddCommand(OutgoingHardwareCommand command)
        {
            // A null command, or one without data, is ignored silently.
            if (command?.Data == null || command == null)
            {
                return;
            }

            // While the send loop is building a batch, new commands go to side storage; they are
            // merged into the next batch. The flag and the lists are read and changed under one
            // lock.
            lock (commandsSyncObject)
            {
                if (isAddingCommandLocked)
                {
                    temporaryCommandStorage.Add(command);
                    return;
                }

                commands.Add(command);
            }
        }

        /// <summary>
        /// Runs on its own thread until the token is cancelled. syncObject is locked only here, so
        /// one batch is handled at a time.
        /// </summary>
        private void Send(object state)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                lock (syncObject)
                {
                    lock (commandsSyncObject)
                    {
                        // From here until the next send attempt ends, AddCommand routes new
                        // commands to temporaryCommandStorage, so only this thread touches
                        // commands while a batch is built and sent.
                        isAddingCommandLocked = true;
                    }

                    // Both early exits leave the flag set. While nothing is queued or the adapter
                    // is disconnected, every new command therefore collects in side storage and is
                    // merged on the next send.
                    if (commands.Count == 0 && temporaryCommandStorage.Count == 0)
                    {
                        Task.Delay(25).Wait();
                        continue;
                    }

                    if (IsAvailable == false)
                    {
                        Task.Delay(25).Wait();
                        continue;
                    }

                    SendCommand();
                }

                Task.Delay(25).Wait();
            }
        }

        private void SendCommand()
        {
            try
            {
                lock (commandsSyncObject)
                {
                    // Side storage is copied into the batch in arrival order under the lock, then
                    // emptied.
                    var commandsStorage = new List<OutgoingHardwareCommand>(temporaryCommandStorage);
                    foreach (var storageCommand in commandsStorage)
                    {
                        commands.Add(storageCommand);
                    }

                    temporaryCommandStorage.Clear();
                }

                // The frame is sent outside the lock; AddCommand cannot touch commands meanwhile
                // because the flag is still set.
                hardwareAdapter.Send(CreateCommand());

                // The batch is cleared only after a successful send; on failure the commands stay
                // queued and are resent with the next batch, and so do those queued meanwhile.
                commands.Clear();
                // Lowering the flag lets AddCommand write straight into commands until the next
                // loop pass raises it again.
                isAddingCommandLocked = false;
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                isAddingCommandLocked = false;
            }
        }

        /// <summary>
        /// Builds the frame from commands as they stand. For example, two commands with 1 and 2
        /// data bytes give an 8-byte frame: start byte, length byte, five bytes of ids and data,
        /// and the checksum.
        /// </summary>
        private byte[] CreateCommand()
        {
            // The length byte counts ids plus payload bytes, not the start, length or checksum
            // bytes; in the example above it is 2 + 3 = 5.
            var data = new List<byte>
            {
                StartedSendByte,
                (byte)(commands.Count + commands.Sum(b => b.Data.Length)),
            };

            foreach (var command in commands)
            {
                data.Add(command.Id);
                data.AddRange(command.Data);
            }

            // The checksum covers every byte before it, start and length bytes included.
            data.Add(data.ToArray().ComputeChecksum());

            // A frame over 50 bytes is only logged; it is still returned and sent.
            if (data.Count > 50)
            {
                logger.Error("*** OUTPUT MESSAGE LENGTH IS MORE THAN FIFTY ***");
            }

            logger.Information("__OUTPUT__ => " + BitConverter.ToString(data.ToArray()));

            return data.ToArray();
        }

        private void HardwareAdapterOnRecieved(byte[] bytes)
        {
            // The checks run in order: over 50 bytes is logged and dropped, empty is dropped, a
            // start byte other than 0xA1 is dropped without a log, and a nonzero checksum is
            // logged and dropped.
            if (bytes.Length > 50)
            {
                logger.Error("*** INPUT MESSAGE LENGTH IS MORE THAN FIFTY ***");
                return;
            }
            if (bytes.Length == 0)
            {
                return;
            }
            if (bytes[0] == startedReceiveByte)
            {
                if (bytes.ComputeChecksum() != 0)
                {
                    logger.Information("Checksum failed");
                    return;
                }

                logger.Information("__INPUT__ <= " + BitConverter.ToString(bytes));
                // This local list shadows the commands field; the outgoing queue is not touched
                // here.
                var commands = CommandsParcer.ParceCommands(bytes);
                var uniqueCommands = new List<IncomingDummyCommand>();
                // Only the first command of each signal type in a frame is kept, and later ones of
                // the same type are dropped. For example, two PumpPressure entries in one frame
                // raise PumpPressureReceived once, with the first value.
                foreach (var command in commands)
                {
                    if (uniqueCommands.Exists(b => b.Command == command.Command) == false)
                    {
                        uniqueCommands.Add(command);
                    }
                }
                foreach (var command in uniqueCommands)
                {
                    switch (command.Command)
                    {
                        // A DummyState command raises two events from the same command: first the
                        // state, then the video number.
                        case IncomingDummySignal.DummyState:
                            DummyStateChanged?.Invoke(CommandsParcer.ParceDummyState(command));
                            var videoNumber = CommandsParcer.ParceVideoNumber(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.DummyState)}, Video Number: {videoNumber}");
                            VideoNumberReceived?.Invoke(videoNumber);
                            break;

                        case IncomingDummySignal.Illumination:
                            var illumination = CommandsParcer.ParceIllumination(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.Illumination)}, Illumination: left {illumination.Left}, right {illumination.Rigth}");
                            IlluminationReceived?.Invoke(illumination);
                            break;

                        case IncomingDummySignal.PumpPressure:
                            var pumpPressure = CommandsParcer.ParcePumpPressure(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.PumpPressure)}, Pump Pressure: {pumpPressure}");
                            PumpPressureReceived?.Invoke(pumpPressure);
                            break;

                        case IncomingDummySignal.PulseVoltage:
                            var pulse = CommandsParcer.ParcePulseVoltage(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.PulseVoltage)}, Pulse Voltage: left hand {pulse.LeftHandValue}, right hand {pulse.RightHandValue}");
                            PulseVoltageReceived?.Invoke(pulse);
                            break;

                        case IncomingDummySignal.BatteryСharge:
                            var batteryState = CommandsParcer.ParceBatteryСharge(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.BatteryСharge)}, IsCharging {batteryState.IsCharging}, Value {batteryState.BatteryCharge}");
                            BatteryСhargeReceived?.Invoke(batteryState);
                            break;

                        case IncomingDummySignal.Cpr:
                            var manekenData = CommandsParcer.ParceCpr(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.Cpr)}, DateTime {manekenData.DateTime:dd.MM.yyyy HH:mm:ss}, Compression {manekenData.Compression}, Ventilation {manekenData.Ventilation}, Hands {manekenData.Hands}");
                            CprReceived?.Invoke(manekenData);
                            break;

                        case IncomingDummySignal.Auscultation:
                            var dotId = CommandsParcer.ParceAuscultation(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.Auscultation)}, Value {dotId}");
                            AuscultationReceived?.Invoke(dotId);
                            break;

                        case IncomingDummySignal.ArterialPressure:
                            var arterialPressure = CommandsParcer.ParceArterialPressure(command);
                            logger.Information($"Parsed command: {nameof(IncomingDummySignal.ArterialPressure)}, Value {arterialPressure}");
                            ArterialPressureReceived?.Invoke(arterialPressure);
                            break;

                        default:
                            // An unknown signal throws out of the adapter's callback, and the
                            // remaining commands of the frame are not dispatched.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// This is the start byte of every outgoing frame; incoming frames are checked against
        /// startedReceiveByte instead.
        /// </summary>
        private const byte StartedSendByte = 0xB1;

        private readonly IHardwareAdapter hardwareAdapter;
        private readonly ILogger logger;
        private readonly List<OutgoingHardwareCommand> commands;
        private readonly List<OutgoingHardwareCommand> temporaryCommandStorage;
        private readonly CancellationTokenSource cancellationToken;
        private readonly byte startedReceiveByte = 0xA1;


        /// <summary>
        /// The send loop sets this under commandsSyncObject, and it is cleared after each send
        /// attempt. While it is set, AddCommand puts new commands into temporaryCommandStorage.
        /// </summary>
        private bool isAddingCommandLocked;
        private readonly object syncObject = new object();
        /// <summary>
        /// Guards both command lists and the routing flag, in AddCommand and in the batch merge.
        /// </summary>
        private readonly object commandsSyncObject = new object();
        private long last;
    }
}
