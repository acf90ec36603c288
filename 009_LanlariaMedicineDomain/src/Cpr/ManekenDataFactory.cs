/*
 * Turns a byte packet into a ManekenData reading using scaling coefficients and a compression
 * noise floor fixed at construction. A packet yields either compression or ventilation, never
 * both.
 */
using System;

namespace Lanlaria.Medicine.Domain.Cpr {
  public class ManekenDataFactory {
    private readonly double compressionCoef;
    private readonly double ventilationCoef;
    private readonly int compressionNoise;

    public ManekenDataFactory(double compressionCoef, 
      double ventilationCoef,
      int compressionNoise) {
      this.compressionCoef = compressionCoef;
      this.ventilationCoef = ventilationCoef;
      this.compressionNoise = compressionNoise;
    }

    public static ManekenData CreateDirectData(int id, int compression, bool hands, int ventilation, DateTime date) {
      return new ManekenData(id, compression, hands, ventilation, date);
    }

    /// <summary>
    /// Needs at least four bytes. Byte 0 is the id, byte 1 is raw compression, an odd byte 2 sets
    /// Hands, and byte 3 is raw ventilation. With ventilationCoef 2 and byte 3 at 250, 500 reaches
    /// 400, so compression is 0 and ventilation is 500.
    /// </summary>
    public ManekenData CreateData(byte[] bytes) {
      byte id = bytes[0];
      int compress = CalculateCompression(bytes);
      bool hands = bytes[2] % 2 != 0;
      // Convert.ToInt32 on a double rounds to the nearest integer instead of truncating.
      int vent = compress != 0 ? 0 : Convert.ToInt32(bytes[3]* ventilationCoef);
      DateTime time = DateTime.Now;
      return new ManekenData(id, compress, hands, vent, time);
    }

    private int CalculateCompression(byte[] bytes) {
      if(bytes[3] * ventilationCoef >= 400) {
        return 0;
      }
      if(bytes[1] >= compressionNoise) {
        return Convert.ToInt32(bytes[1] * compressionCoef);
      }

      return 0;
    }
  }
}
