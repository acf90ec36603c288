/*
 * Builds OutgoingHardwareCommand packets for the dummy hardware. Every method sets the command
 * kind, takes its one-byte id from CommandsDictionary and packs its arguments into Data. It does
 * this either by casting values straight to bytes or by setting BitArray flags and turning them
 * into a byte with the ConvertToByte extension. Some kinds share an id: the pump and receiver
 * commands both carry id 8 with a one-byte payload, and every pupil variant carries id 3 with a
 * one- or two-byte payload. Nothing is sent here; callers take the returned command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Domain.Dummy;
using Lanlaria.Medicine.Domain.Dummy.Breath;
using Lanlaria.Medicine.Domain.Dummy.Pulse;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using static System.Byte;

namespace Lanlaria.Medicine.Core.DataProviders.Commands
{
    /// <summary>
    /// Plain casts such as (byte)pressure keep only the low eight bits in the default unchecked
    /// context, so out-of-range ints wrap silently. Convert.ToByte, used for the pulse and
    /// precordial frequencies and the rhythm value, throws OverflowException for values outside 0
    /// to 255 instead.
    /// </summary>
    public static class CommandCreator
    {
        /// <summary>
        /// Словарь, определяющий дамми-команды и их индетификаторы
        /// </summary>
        private static readonly Dictionary<OutgoingDummyCommand, Byte> CommandsDictionary = new Dictionary<OutgoingDummyCommand, byte>
        {
            {OutgoingDummyCommand.Sweat, 1},
            {OutgoingDummyCommand.Winking, 2},
            {OutgoingDummyCommand.Pupils, 3},
            {OutgoingDummyCommand.Cyanosis, 4},
            {OutgoingDummyCommand.Sound, 5},
            {OutgoingDummyCommand.Debug, 6},
            {OutgoingDummyCommand.Excursion, 7},
            {OutgoingDummyCommand.Resiever, 8},
            {OutgoingDummyCommand.Pulse, 14},
            {OutgoingDummyCommand.Precardial, 13},
            {OutgoingDummyCommand.AuskultationBacklight, 16},
            {OutgoingDummyCommand.Auscultation, 17}
        };
        /// <summary>
        /// Сформировать сообщение с данными аускультации
        /// </summary>
        /// <param name="type">Тип аускультации</param>
        /// <returns></returns>
        public static OutgoingHardwareCommand CreateAuskultationBacklightCommand(AuscultationType type)
        {
            // Each call builds the whole backlight data from a fresh BitArray and keeps one
            // element, so the three calls give the first, second and third parts that become Data
            // bytes 0, 1 and 2.
            var firstByteBits = new BitArray(8).GetAuscultationBacklightData(type)[0];
            var secondByteBits = new BitArray(8).GetAuscultationBacklightData(type)[1];
            var thirdByteBits = new BitArray(8).GetAuscultationBacklightData(type)[2];
            return new OutgoingHardwareCommand
            {
                Id = CommandsDictionary[OutgoingDummyCommand.AuskultationBacklight],
                OutgoingDummyCommand =  OutgoingDummyCommand.AuskultationBacklight,
                Data = new []
                {
                    new BitArray(firstByteBits).ConvertToByte(),
                    new BitArray(secondByteBits).ConvertToByte(),
                    new BitArray(thirdByteBits).ConvertToByte()
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными аускультации
        /// </summary>
        /// <param name="number">Номер точки</param>
        /// <param name="isEnable">Включена ли подсветка</param>
        /// <returns></returns>
        public static OutgoingHardwareCommand CreateAuskultationBacklightCommand(int number, bool isEnable)
        {
            // Only an enabled point gets a payload built from its number. A disabled one goes to
            // the AuscultationType.None overload, so turning off any point produces the same
            // packet.
            byte[] bitsArray;
            if(isEnable)
                bitsArray = new byte[3].GetAuscultationBacklightDataByNumber(number);
            else
                return CreateAuskultationBacklightCommand(AuscultationType.None);
            return new OutgoingHardwareCommand
            {
                Id = CommandsDictionary[OutgoingDummyCommand.AuskultationBacklight],
                OutgoingDummyCommand = OutgoingDummyCommand.AuskultationBacklight,
                Data = bitsArray
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными осмотра прекардиальной зоны
        /// </summary>
        /// <param name="precordial">Сообщение с данными осмотра прекардиальной зоны</param>
        /// <returns></returns>
        public static OutgoingHardwareCommand CreatePrecordialCommand(Domain.Dummy.PrecordialDomain.Precordial precordial)
        {
            // The payload is four bytes: the region flags, a byte whose index-0 flag marks the
            // apex region, the frequency, and a byte whose index-0 flag is set for any
            // upper-impulse force other than Negative.
            var regionBits = new BitArray(8).GetPrecardialData(precordial);
            var apexBits = new BitArray(8) {[0] = precordial.HeartRegionType == Domain.Dummy.PrecordialDomain.Enums.ViewHeartRegionType.Apex};
            var upperImpulseBits = new BitArray(8) {[0] = precordial.ForceUpperImpulseType != Domain.Dummy.PrecordialDomain.Enums.ForceUpperImpulseType.Negative};
            var dataList = new List<BitArray>{ regionBits, apexBits, upperImpulseBits};
            return new OutgoingHardwareCommand
            {
                Id = CommandsDictionary[OutgoingDummyCommand.Precardial],
                OutgoingDummyCommand = OutgoingDummyCommand.Precardial,
                Data = new[]
                {
                    dataList[0].ConvertToByte(),
                    dataList[1].ConvertToByte(),
                    Convert.ToByte(precordial.Frequency),
                    dataList[2].ConvertToByte()
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными пульса
        /// </summary>
        /// <param name="pulse">Сообщение с данными пульса</param>
        public static OutgoingHardwareCommand CreatePulseCommand(Pulse pulse)
        {
            // The payload is four bytes in order: rhythm value, frequency, motor and form flags,
            // symmetry flags. dataList collects them and the return copies indices 0 to 3.
            var dataList = new List<byte>();
            // An irregular pulse sends a fresh random value from 10 to 14, since Random.Next
            // excludes its upper bound; a regular pulse sends 0.
            if (pulse.IsNotRhythm)
            {
                var random = new Random();
                dataList.Add(Convert.ToByte(random.Next(10, 15)));
            }
            else
                dataList.Add(Convert.ToByte(0));
            dataList.Add(Convert.ToByte(pulse.Frequency));       //1, 50-150
            // Indices 0 to 5 take the first six motor states, so GetMotorStates must return at
            // least six values. Indices 6 and 7 are left for the form type.
            var motorStates = pulse.GetMotorStates();
            var firstByte = new BitArray(8)
            {
                [0] = motorStates[0],
                [1] = motorStates[1],
                [2] = motorStates[2],
                [3] = motorStates[3],
                [4] = motorStates[4],
                [5] = motorStates[5]
            };
            // The form type fills indices 6 and 7 as a two-bit code: Normal false/false, Hardness
            // false/true, Filament true/false, Slow true/true. Any other value leaves both false,
            // the same as Normal.
            switch (pulse.FormType)
            {
                case Domain.Dummy.Pulse.Enums.FormType.Normal:
                    firstByte[6] = false;
                    firstByte[7] = false;
                    break;
                case Domain.Dummy.Pulse.Enums.FormType.Hardness:
                    firstByte[6] = false;
                    firstByte[7] = true;
                    break;
                case Domain.Dummy.Pulse.Enums.FormType.Filament:
                    firstByte[6] = true;
                    firstByte[7] = false;
                    break;
                case Domain.Dummy.Pulse.Enums.FormType.Slow:
                    firstByte[6] = true;
                    firstByte[7] = true;
                    break;
            }
            dataList.Add(firstByte.ConvertToByte());
            // Without filling, every flag is set. With filling, index 2 marks right-hand symmetry,
            // 3 left-hand, 4 left-leg and 5 right-leg, while 0, 1, 6 and 7 stay false.
            var secondByte = new BitArray(8);
            if (pulse.IsFilling)
            {
                secondByte = new BitArray(8)
                {
                    [0] = false,
                    [1] = false,
                    [2] = pulse.SymmertyHandsType == Domain.Dummy.Pulse.Enums.SymmertyHandsType.Right,
                    [3] = pulse.SymmertyHandsType == Domain.Dummy.Pulse.Enums.SymmertyHandsType.Left,
                    [4] = pulse.SymmertyLegsType == Domain.Dummy.Pulse.Enums.SymmertyLegsType.Left,
                    [5] = pulse.SymmertyLegsType == Domain.Dummy.Pulse.Enums.SymmertyLegsType.Right
                };
            }
            else
                secondByte.SetAll(true);
            dataList.Add(secondByte.ConvertToByte());
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Pulse,
                Id = CommandsDictionary[OutgoingDummyCommand.Pulse],
                Data = new[]
                {
                    dataList[0],
                    dataList[1],
                    dataList[2],
                    dataList[3]
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными ресивера для сфигмоманометра
        /// </summary>
        /// <param name="pressure">Нужное давление в ресивере</param>
        public static OutgoingHardwareCommand CreateRecieverCommand(int pressure)
        {
            // Pressure goes out as a single byte, so 260 would wrap to 4.
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Resiever,
                Id = CommandsDictionary[OutgoingDummyCommand.Resiever],
                Data = new[]
                {
                    (byte)pressure
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными потливости
        /// </summary>
        /// <param name="time">Время работы вбирателя пота</param>
        public static OutgoingHardwareCommand CreateSweatCommand(int time)
        {
            // The time goes out as one byte with no scaling or range check.
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Sweat,
                Id = CommandsDictionary[OutgoingDummyCommand.Sweat],
                Data = new[]
                {
                    (byte)time      //1 time
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными насоса для ресивера сфигмоманометра
        /// </summary>
        /// <param name="turningFlag">Включить/выключить насос</param>
        public static OutgoingHardwareCommand CreatePumpCommand(bool turningFlag)
        {
            // Only index 0 carries the on/off flag. The packet has the same kind, id and one-byte
            // length as a receiver pressure packet, so only the byte value differs.
            var firstByte = new BitArray(8)
            {
                [0] = turningFlag
            };
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Resiever,
                Id = CommandsDictionary[OutgoingDummyCommand.Resiever],
                Data = new[]
                {
                    firstByte.ConvertToByte()
                }
            };
        }
        /// <summary>
        /// Brightness becomes one byte truncated to its low eight bits, so 300 is sent as 44 and -1
        /// as 255.
        /// </summary>
        public static OutgoingHardwareCommand CreateCyanosisCommand(int brigthness)
        {
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Cyanosis,
                Id = CommandsDictionary[OutgoingDummyCommand.Cyanosis],
                Data = new[]
                {
                    (byte)brigthness //255 - бледный, 0 - синий
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными экскурсии грудной клетки
        /// </summary>
        /// <param name="excursion">Сообщение с данными экскурсии грудной клетки</param>
        public static OutgoingHardwareCommand CreateExcursionCommand(Excursion excursion)
        {
            // The four breathing phase times go out as one byte each, in the order inspiration,
            // pause after it, expiration, pause after it, with no range check.
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Excursion,
                Id = CommandsDictionary[OutgoingDummyCommand.Excursion],
                Data = new[]
                {
                    (byte)excursion.InspirationTime,       //0, 2-7
                    (byte)excursion.AfterInspirationTime,  //0, 2-7
                    (byte)excursion.ExpirationTime,        //0, 2-7
                    (byte)excursion.AfterExpirationTime    //0, 2-7
                }
            };
        }
        /// <summary>
        /// Сформировать команду для отладки
        /// </summary>
        /// <param name="debugEnabled">Логическое значение, передаваемое в команду</param>
        public static OutgoingHardwareCommand CreateDebugCommand(bool debugEnabled)
        {
            // Only index 0 carries the flag; the other seven stay false.
            var firstByte = new BitArray(8)
            {
                [0] = debugEnabled
            };
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Debug,
                Id = CommandsDictionary[OutgoingDummyCommand.Debug],
                Data = new[]
                {
                    firstByte.ConvertToByte()
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными зрачков
        /// </summary>
        /// <param name="pupilState">Сообщение с данными зрачков</param>
        public static OutgoingHardwareCommand CreatePupilCommand(PupilState pupilState)
        {
            // One byte: SetPupilData is given indices 0 and 1 for the left pupil state and 2 and 3
            // for the right, and indices 4 to 7 stay false.
            var firstByte = new BitArray(8);
            firstByte.SetPupilData(pupilState.Left, 0, 1);
            firstByte.SetPupilData(pupilState.Rigth, 2, 3);
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Pupils,
                Id = CommandsDictionary[OutgoingDummyCommand.Pupils],
                Data = new[]
                {
                    firstByte.ConvertToByte()
                }
            };
        }

        /// <summary>
        /// A two-byte pupil variant. Each byte starts from 0 and is filled by a helper given one
        /// pupil's state and positions 0,1 (left) or 2,3 (right). The states are also written to
        /// the console.
        /// </summary>
        public static OutgoingHardwareCommand CreatePupilCommand2Byte(PupilState pupilState)
        {
            Console.WriteLine($"States {pupilState.Left}  {pupilState.Rigth}");
            var data = new byte[2];
            data[0] = BitArrayExtension.GetPupilData2ByteLeft(0, pupilState.Left, 0, 1);
            data[1] = BitArrayExtension.GetPupilData2ByteRight(0, pupilState.Rigth, 2, 3);


            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Pupils,
                Id = CommandsDictionary[OutgoingDummyCommand.Pupils],
                Data = new[]
                {
                    data[0],
                    data[1]
                }
            };
        }


        /// <summary>
        /// Для зрачков без интерполяции
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static OutgoingHardwareCommand CreatePupilCommandNoInterpol(int left, int right)
        {
            // Raw positions are cast straight to bytes with no clamping or calibration, unlike the
            // double overload, which interpolates between configured close and open values.
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Pupils,
                Id = CommandsDictionary[OutgoingDummyCommand.Pupils],
                Data = new[]
                {
                    (byte)left,
                    (byte)right,
                }
            };
        }

        /// <summary>
        /// Sends the configured AdjustmentValue for both pupils in the same two-byte layout as the
        /// position commands.
        /// </summary>
        public static OutgoingHardwareCommand CreateRebuildPupilCommand()
        {
            var config = EyeConfiguration.GetInstance();
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Pupils,
                Id = CommandsDictionary[OutgoingDummyCommand.Pupils],
                Data = new[]
                {
                    config.AdjustmentValue,
                    config.AdjustmentValue
                }
            };
        }

        /// <summary>
        /// Takes each eye's calibrated closed and open positions from
        /// EyeConfiguration.GetInstance() and delegates to the six-argument overload.
        /// </summary>
        public static OutgoingHardwareCommand CreatePupilCommand(double left, double right)
        {
            // config
            EyeConfiguration config = EyeConfiguration.GetInstance();

            return CreatePupilCommand(left,
                right,
                config.LeftClosePupil, config.LeftOpenPupil,
                config.RightClosePupil, config.RightOpenPupil);
        }


        /// <summary>
        /// Maps an openness fraction per eye to a hardware position byte: 0 gives the close value,
        /// 1 gives the open value, and values in between are interpolated linearly.
        /// </summary>
        public static OutgoingHardwareCommand CreatePupilCommand(double left, double right, int leftPupilClose, int leftPupilOpen,
            int rightPupilClose, int rightPupilOpen)
        {
            // Out-of-range fractions are clamped to 0..1 with a console warning rather than
            // rejected, so 1.4 is sent as fully open.
            if (left > 1)
            {
                left = 1;
                Console.WriteLine(" *** left > 1 *** ");
            }

            if (left < 0)
            {
                left = 0;
                Console.WriteLine(" *** left < 0 *** ");
            }

            if (right > 1)
            {
                right = 1;
                Console.WriteLine(" *** right > 1 *** ");
            }

            if (right < 0)
            {
                right = 0;
                Console.WriteLine(" *** right < 0 *** ");
            }

            
            // For example, left 0.25 with close 40 and open 120 gives 0.25 * 80 + 40 = 60. The
            // cast drops any fraction, and an open value below the close value simply reverses the
            // direction.
            var lValue = (byte)(left * (leftPupilOpen - leftPupilClose) + leftPupilClose);
            var rValue = (byte)(right * (rightPupilOpen - rightPupilClose) + rightPupilClose);

            // The final positions are echoed to the console before the packet is built.
            Console.WriteLine($"На отправку пошли: {lValue} {rValue}");

            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Pupils,
                Id = CommandsDictionary[OutgoingDummyCommand.Pupils],
                Data = new[]
                {
                    lValue,
                    rValue
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными подмигивания
        /// </summary>
        /// <param name="left">Значение для левого глаза</param>
        /// <param name="right">Значение для правого глаза</param>
        public static OutgoingHardwareCommand CreateEyeCommand(int left, int right)
        {
            // Two bytes, left then right, each cast to byte without range checks.
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Winking,
                Id = CommandsDictionary[OutgoingDummyCommand.Winking],
                Data = new[]
                {
                    (byte)left, //closePosition
                    (byte)right//openPosition
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными аудио
        /// </summary>
        /// <param name="soundNumber">Номер звука</param>
        /// <param name="isRepeatable">Повторяющееся воспроизведение?</param>
        public static OutgoingHardwareCommand CreateSoundCommand(int soundNumber, bool isRepeatable)
        {
            // A BitArray built from one byte puts its least significant bit at index 0, so the low
            // seven bits of the sound number survive and index 7 is replaced by the repeat flag.
            // Sound numbers from 128 up lose their top bit, so 200 keeps only the bits of 72.
            var firstByte = new BitArray(new[]
            {
                (byte)soundNumber
            })
            {
                [7] = isRepeatable
            };
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Sound,
                Id = CommandsDictionary[OutgoingDummyCommand.Sound],
                Data = new[]
                {
                    firstByte.ConvertToByte()
                }
            };
        }
        /// <summary>
        /// Сформировать сообщение с данными аускультации
        /// </summary>
        /// <param name="soundNumber">Номер звука</param>
        public static OutgoingHardwareCommand CreateAuscultation(string soundNumber)
        {
            // The decimal string is parsed as an unsigned 16-bit number, which throws for
            // non-numeric text or values outside 0 to 65535. It is sent high byte first: "300" is
            // 0x012C, giving Data [1, 44].
            var arrayData = new byte[2];
            var number = Convert.ToUInt16(soundNumber);

            arrayData[0] = (byte)(number >> 8);
            arrayData[1] = (byte)(number & 0xFF);
            return new OutgoingHardwareCommand
            {
                OutgoingDummyCommand = OutgoingDummyCommand.Auscultation,
                Id = CommandsDictionary[OutgoingDummyCommand.Auscultation],
                Data = arrayData
            };
        }
    }
}
