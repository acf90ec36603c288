/*
 * Decodes frames from the dummy in two stages. ParceCommands cuts a frame into
 * IncomingDummyCommand records, where each known id byte is followed by a fixed-size payload taken
 * from the id table. The other methods each decode one record's Data into a value by reading fixed
 * byte positions, so they expect a payload of the length listed for its signal; shorter Data
 * throws IndexOutOfRangeException. The video-number decoder keeps a static timestamp shared by all
 * callers.
 */
using System;
using System.Collections.Generic;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Domain.Dummy;
using Lanlaria.Medicine.Domain.Dummy.BatteryCharge;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pupils;

namespace Lanlaria.Medicine.Core.DataProviders.Commands
{
    /// <summary>
    /// Класс, осуществляющий парсинг сообщений с дамми.
    /// </summary>
    public static class CommandsParcer
    {
        private static int lastAuscultationId;
        /// <summary>
        /// Словарь, определяющий сообщения с дамми и их индетификаторы
        /// </summary>
        private static readonly Dictionary<byte, IncomingDummySignalInfo> ParceCommandsDictionary = new Dictionary<byte, IncomingDummySignalInfo>
        {
            { 9, new IncomingDummySignalInfo(IncomingDummySignal.DummyState, 1) },
            { 10, new IncomingDummySignalInfo(IncomingDummySignal.Cpr, 3) },
            { 11, new IncomingDummySignalInfo(IncomingDummySignal.Illumination, 2)},
            { 12, new IncomingDummySignalInfo(IncomingDummySignal.PumpPressure, 1) },
            { 15, new IncomingDummySignalInfo(IncomingDummySignal.PulseVoltage, 6) },
            { 17, new IncomingDummySignalInfo(IncomingDummySignal.BatteryСharge, 1)},
            { 18, new IncomingDummySignalInfo(IncomingDummySignal.ArterialPressure, 2) },
            { 19, new IncomingDummySignalInfo(IncomingDummySignal.Auscultation, 5) }
        };
        /// <summary>
        /// Проверка генерации видеопотока
        /// </summary>
        private static DateTime lastVideoNumberTime = DateTime.Now;
        /// <summary>
        /// Разпарсить команды, поступающие от дамми
        /// </summary>
        public static List<IncomingDummyCommand> ParceCommands(byte[] bytes)
        {
            var commandsList = new List<IncomingDummyCommand>();
            // Parsing starts at index 2, so the first two bytes are never read as ids, and the
            // last byte, the checksum, is never used as an id or payload. An unknown byte, or a
            // known id whose payload does not fit before the checksum, is skipped one at a time.
            for (var i = 2; i < bytes.Length - 1;)
                if (ParceCommandsDictionary.ContainsKey(bytes[i]) && i + ParceCommandsDictionary[bytes[i]].BytesCount < bytes.Length - 1)
                {
                    // Take a frame [a, b, 9, 0x05, cs] of length 5. At i = 2, id 9 needs one byte
                    // and 2 + 1 < 4 holds, so Data becomes [0x05]. That leaves i at 4, which ends
                    // the loop.
                    var commandId = bytes[i];
                    i++;
                    var commandBytesCount = ParceCommandsDictionary[commandId].BytesCount;
                    var bytesArray = new byte[commandBytesCount];
                    for (var j = 0; j < commandBytesCount; j++)
                    {
                        bytesArray[j] = bytes[i];
                        i++;
                    }
                    commandsList.Add(new IncomingDummyCommand
                    {
                        Id = commandId,
                        Command = ParceCommandsDictionary[commandId].DummySignal,
                        Data = bytesArray
                    });
                }
                else
                    i++;
            return commandsList;
        }

        /// <summary>
        /// Разпарсить команду состояния дамми
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static DummyState ParceDummyState(IncomingDummyCommand command)
        {
            // Bit i is tested with 1 << i, so index 0 is the least significant bit. A value of 7
            // (bits 0 to 2) sets head turned over and the first two ECG dots. Bit 7 is not used.
            var bits = new bool[8];
            for (var i = 0; i < 8; i++)
            {
                bits[i] = (command.Data[0] & (1 << i)) != 0;
            }

            return new DummyState
            {
                IsHeadTurnedOver = bits[0],
                EcgDots = new List<bool>
                {
                    bits[1],
                    bits[2],
                    bits[3],
                    bits[4],
                },
                ArterialPressureAttached = bits[5], // arterial
                PulsecsimetrAttached = bits[6],  // pulsometr
            };
        }
        /// <summary>
        /// Разпарсить команду сообщения от КСР
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static Domain.Cpr.ManekenData ParceCpr(IncomingDummyCommand command)
        {
            // Compression and ventilation are the raw byte values 0 to 255. Only the least
            // significant bit of the third byte is read, as the hands flag. The timestamp is the
            // parse time, and ToLocalTime leaves an already local DateTime.Now unchanged.
            var compression = Convert.ToInt32(command.Data[0]);
            var ventilation = Convert.ToInt32(command.Data[1]);
            var bits = new bool[8];
            for (var i = 0; i < 8; i++)
            {
                bits[i] = (command.Data[2] & (1 << i)) != 0;
            }

            return new Domain.Cpr.ManekenData
            {
                Compression = compression,
                Ventilation = ventilation,
                Hands = bits[0],                
                DateTime = DateTime.Now.ToLocalTime()
            };
        }

        public static Illumination ParceIllumination(IncomingDummyCommand command)
        {
            return new Illumination
            {
                Left = command.Data[0],
                Rigth = command.Data[1]
            };
        }

        public static int ParcePumpPressure(IncomingDummyCommand command)
        {
            return command.Data[0];
        }
        

        public static BatteryState ParceBatteryСharge(IncomingDummyCommand command)
        {
            // Values above 128 are reported as the value minus 128 with the second argument true,
            // so 200 becomes (72, true). 128 itself and anything lower pass through with false.
            if (command.Data[0] > 128)
                return new BatteryState(command.Data[0] - 128, true);
            return new BatteryState(command.Data[0], false);
        }

        public static PulseVoltage ParcePulseVoltage(IncomingDummyCommand command)
        {
            // Unlike the other decoders, this one returns null for a null record. Each hand
            // reading is built from three consecutive bytes: left from indices 0 to 2 and right
            // from 3 to 5.
            if (command == null)
            {
                return null;
            }

            var leftValue = ByteConverterExtension.Calculate3ByteToLong(new[]
            {
                command.Data[0], command.Data[1], command.Data[2]
            });
            var rightValue =  ByteConverterExtension.Calculate3ByteToLong(new[]
            {
                command.Data[3], command.Data[4], command.Data[5]
            });

            return new PulseVoltage
            {
                LeftHandValue = leftValue,
                RightHandValue = rightValue
            };
        }

        public static int ParceArterialPressure(IncomingDummyCommand command)
        {
            // Two bytes read big-endian: [0x01, 0x2C] gives 300.
            return (command.Data[0] << 8) + command.Data[1];
        }

        /// <summary>
        /// Разпарсить команду инфформацию о текущем видео потоке
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static int ParceVideoNumber(IncomingDummyCommand command)
        {
            // Returns the index of the lowest set bit, or 999 when no bit is set or when three
            // seconds or less have passed since the last accepted reading. Only an accepted
            // reading moves the timestamp, so readings arriving every second yield one result
            // every four seconds. The first timestamp is taken when the class is initialized.
            var bits = new bool[8];
            for (var i = 0; i < 8; i++)
            {
                bits[i] = (command.Data[0] & (1 << i)) != 0;
            }
            for (var i = 0; i < bits.Length; i++)
                if (bits[i])
                {
                    if ((DateTime.Now - lastVideoNumberTime).TotalSeconds > 3)
                        lastVideoNumberTime = DateTime.Now;
                    else
                        return 999;
                    return i;
                }
            return 999;
        }
        /// <summary>
        /// Разпарсить команду аускульации
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static int ParceAuscultation(IncomingDummyCommand command)
        {
            // BitConverter.ToInt32 reads only the first four of the five bytes, so Data[4] never
            // affects the result. Byte order follows the machine: on a little-endian system [1, 0,
            // 0, 0, x] gives 1.
            return BitConverter.ToInt32(new[]
            {
                command.Data[0],
                command.Data[1],
                command.Data[2],
                command.Data[3],
                command.Data[4],
            }, 0);
        }
    }
}
