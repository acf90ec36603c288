/*
 * Turns dummy state into bit flags and byte values: pupil positions, precordial findings and
 * auscultation backlight masks. SetPupilData and GetPrecardialData write into a BitArray the
 * caller passes in. The backlight methods build fresh 24-bit masks. ConvertToByte packs eight bits
 * into one byte. None of the methods keep state.
 */
using Lanlaria.Medicine.Common.Models.Auscultation;
using System;
using System.Collections;
using System.Collections.Generic;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums;

namespace Lanlaria.Medicine.Core.Extensions
{
    public static class BitArrayExtension
    {
        /// <summary>
        /// Encodes the position as a bit pair: Out sets only the first bit, In sets only the
        /// second, and NotChanged sets both. No position clears both bits. An index outside the
        /// array makes the indexer throw. Unknown enum values throw ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetPupilData(this BitArray bitArray, PupilPosition position, int firstIndex, int secondIndex)
        {
            switch (position)
            {
                case PupilPosition.Out:
                    bitArray[firstIndex] = true;
                    bitArray[secondIndex] = false;
                    break;
                case PupilPosition.NotChanged:
                    bitArray[firstIndex] = true;
                    bitArray[secondIndex] = true;
                    break;
                case PupilPosition.In:
                    bitArray[firstIndex] = false;
                    bitArray[secondIndex] = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Ignores the incoming byte and both indices, so the result depends only on position. The
        /// right-hand table differs: Out, NotChanged and In there are 30, 20 and 20 higher than
        /// here.
        /// </summary>
        internal static byte GetPupilData2ByteLeft(this byte pupilByte, PupilPosition position, int firstIndex, int secondIndex)
        {
            switch (position)
            {
                case PupilPosition.Out:
                    pupilByte = 160;
                    break;
                case PupilPosition.NotChanged:
                    pupilByte = 110;
                    break;
                case PupilPosition.In:
                    pupilByte = 140;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return pupilByte;
        }
        /// <summary>
        /// Has the same contract as the left variant but its own table. For example, In on the
        /// right gives 160, the same value as Out on the left, so the two methods cannot be
        /// swapped.
        /// </summary>
        internal static byte GetPupilData2ByteRight(this byte pupilByte, PupilPosition position, int firstIndex, int secondIndex)
        {
            switch (position)
            {
                case PupilPosition.Out:
                    pupilByte = 190;
                    break;
                case PupilPosition.NotChanged:
                    pupilByte = 130;
                    break;
                case PupilPosition.In:
                    pupilByte = 160;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return pupilByte;
        }

        /// <summary>
        /// Overwrites bits 0 to 7 of the array it is given and returns that same instance, so the
        /// array needs at least eight bits. Bits 0 to 3 are filled the same way in every case.
        /// Example: ApexHeart with a Lifted area and every other flag false sets bits 4, 5 and 7
        /// only.
        /// </summary>
        internal static BitArray GetPrecardialData(this BitArray bitArray, Precordial precordial)
        {
            switch (precordial.LocalizationUpperImpulseType)
            {
                case LocalizationUpperImpulseType.None:
                    bitArray[0] = precordial.AscendingAorta;
                    bitArray[1] = precordial.PulmonaryTrunkRegion;
                    bitArray[2] = precordial.AbdominalAorta;
                    bitArray[3] = precordial.HeartbeatType == HeartbeatType.Strengthened;
                    bitArray[4] = false;
                    bitArray[5] = false;
                    bitArray[6] = false;
                    bitArray[7] = false;
                    break;
                case LocalizationUpperImpulseType.ApexHeart:
                    bitArray[0] = precordial.AscendingAorta;
                    bitArray[1] = precordial.PulmonaryTrunkRegion;
                    bitArray[2] = precordial.AbdominalAorta;
                    bitArray[3] = precordial.HeartbeatType == HeartbeatType.Strengthened;
                    // This case was chosen by the same comparison, so bit 4 is always set here.
                    bitArray[4] = precordial.LocalizationUpperImpulseType == LocalizationUpperImpulseType.ApexHeart;
                    bitArray[5] = precordial.AreaUpperImpulseType == AreaUpperImpulseType.Lifted;
                    bitArray[6] = false;
                    bitArray[7] = precordial.AreaUpperImpulseType == AreaUpperImpulseType.Lifted;
                    break;
                case LocalizationUpperImpulseType.RightVeterculHeart:
                    bitArray[0] = precordial.AscendingAorta;
                    bitArray[1] = precordial.PulmonaryTrunkRegion;
                    bitArray[2] = precordial.AbdominalAorta;
                    bitArray[3] = precordial.HeartbeatType == HeartbeatType.Strengthened;
                    bitArray[4] = precordial.AreaUpperImpulseType == AreaUpperImpulseType.Lifted;
                    bitArray[5] = false;
                    bitArray[6] = precordial.AreaUpperImpulseType == AreaUpperImpulseType.Lifted;
                    // This comparison is always true in this case, so bit 7 is always set. The
                    // Lifted flag goes to bits 4 and 6 here, and to bits 5 and 7 in the ApexHeart
                    // case.
                    bitArray[7] = precordial.LocalizationUpperImpulseType == LocalizationUpperImpulseType.RightVeterculHeart;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return bitArray;
        }

        /// <summary>
        /// Always returns three groups of 8 flags, 24 in all. Only the two Golos variants light any
        /// flags, None (the off state) lights none, and the bitArray argument is not read.
        /// </summary>
        internal static List<bool[]> GetAuscultationBacklightData(this BitArray bitArray, AuscultationType type)
        {
            var groups = new List<bool[]>();
            // Groups are added in list order. GolosForm1Variant lights the first four flags of the
            // third group, and GolosForm3Variant lights all 16 flags of the first two groups.
            switch (type)
            {
                case AuscultationType.None:
                case AuscultationType.Intestine:
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    break;
                case AuscultationType.GolosForm1Variant:
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8] { true, true, true, true, false, false, false, false });
                    break;
                case AuscultationType.GolosForm3Variant:
                    groups.Add(new bool[8] { true, true, true, true, true, true, true, true });
                    groups.Add(new bool[8] { true, true, true, true, true, true, true, true });
                    groups.Add(new bool[8]);
                    break;
                case AuscultationType.Heart:
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    break;
                case AuscultationType.LensTon1:
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    break;
                case AuscultationType.LensTon2:
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    groups.Add(new bool[8]);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return groups;
        }

        /// <summary>
        /// Sets exactly one of 24 bits and returns them as three bytes. The incoming array is not
        /// read. BitArray.CopyTo puts bit 0 in the lowest bit of byte 0, so number 10 gives {0x00,
        /// 0x04, 0x00}. A number outside 0 to 23 throws from the indexer.
        /// </summary>
        internal static byte[] GetAuscultationBacklightDataByNumber(this byte[] bytes, int number)
        {
            var bits = new BitArray(24);

            bits[number] = true;

            var bytesResult = new byte[3];
            bits.CopyTo(bytesResult, 0);

            return bytesResult;
        }

        /// <summary>
        /// For a BitArray of exactly eight bits, CopyTo packs bit 0 into the lowest bit, so bits 0
        /// and 2 set give 5. Any other count throws ArgumentException before anything is copied.
        /// </summary>
        public static byte ConvertToByte(this ICollection bits)
        {
            if (bits.Count != 8)
            {
                throw new ArgumentException("bits");
            }

            var bytes = new byte[1];
            bits.CopyTo(bytes, 0);
            return bytes[0];
        }
    }
}
