/*
 * One reading with an id, compression and ventilation values, a hands flag and a timestamp, built
 * either from raw bytes by ManekenDataFactory or directly; ToString shows only compression and
 * ventilation.
 */
using System;

namespace Lanlaria.Medicine.Domain.Cpr {
  public class ManekenData {
    public int Id { get; set; }
    public int Compression { get; set; }

    public bool Hands { get; set; }
    public int Ventilation { get; set; }

    public DateTime DateTime { get; set; }

    public ManekenData() {
    }

    public ManekenData(int id, int compression, bool hands, int ventilation, DateTime date) {
      Id = id;
      Compression = compression;
      Hands = hands;
      Ventilation = ventilation;
      DateTime = date;
    }

    public override string ToString() {
      return $"Compress - {Compression} || Vent - {Ventilation}";
    }
  }
}
