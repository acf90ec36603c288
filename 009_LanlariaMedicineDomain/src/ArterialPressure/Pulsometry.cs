
/*
 * Holds one blood pressure and pulse reading as three bytes, with value equality and Set methods
 * that clamp int input into fixed ranges before narrowing to byte.
 */
namespace Lanlaria.Medicine.Domain.ArterialPressure
{
    public class Pulsometry
    {
        /// <summary>
        /// The systolic range spans the whole byte range, so clamping there only keeps the cast
        /// from wrapping, e.g. 300 becomes 255 rather than 44.
        /// </summary>
        private const byte PulseMin = 45;
        private const byte PulseMax = 120;
        private const byte SystolicMin = 0;
        private const byte SystolicMax = 255;
        private const byte DiastolicMin = 0;
        private const byte DiastolicMax = 160;

        public byte Diastolic { get; set; }
        public byte Systolic { get; set; }
        public byte Pulse { get; set; }

        public Pulsometry()
        {
            Pulse = PulseMin;
            Systolic = 120;
            Diastolic = 80;
        }

        public override bool Equals(object obj)
        {
            // An argument of another type is not equal.
            Pulsometry model = obj as Pulsometry;
            return model != null && Diastolic == model.Diastolic && Systolic == model.Systolic && Pulse == model.Pulse;
        }

        public override int GetHashCode()
        {
            // Packs the three bytes into separate 8-bit slots, so readings that differ in any
            // field hash differently, e.g. 80/120/45 gives 0x50782D.
            return (Diastolic << 16) | (Systolic << 8) | Pulse;
        }

        public void SetDiastolic(int value)
        {
            Diastolic = (byte)Clamp(value, DiastolicMin, DiastolicMax);
        }

        public void SetSystolic(int value)
        {
            Systolic = (byte)Clamp(value, SystolicMin, SystolicMax);
        }

        public void SetPusle(int value)
        {
            // Clamps before the cast, e.g. 200 becomes 120 and 10 becomes 45; assigning the
            // properties directly skips these limits.
            Pulse = (byte)Clamp(value, PulseMin, PulseMax);
        }

        private static int Clamp(int value, int min, int max)
        {
            if (min == max)
            {
                return min;
            }

            if (value > max)
            {
                return max;
            }

            if (value < min)
            {
                return min;
            }

            return value;
        }
    }
}
