/*
 * Converts raw byte messages into illumination values and pupil states into bytes. Each call
 * returns a new empty result, whatever the input.
 */
using Lanlaria.Medicine.Domain.Dummy.Pupils;

namespace Lanlaria.Medicine.Core
{
    public static class DataParser
    {
        public static Illumination InputIlluminationParse(byte[] message)
        {
          return new Illumination();
        }
      
        public static byte[] OutputPupilsParse(PupilState state)
        {
          return new byte[] {};
        }
    }


}
