/*
 * Mutable record of one session: student, identifier, optional start and stop times, counters and
 * the readings list, which starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Lanlaria.Medicine.Domain.Cpr
{
  public class SessionData
  {
    public int StudentId { get; set; }
    public string ManekenId { get; set; }

    public DateTime? StartTime { get; set; }

    public DateTime? StopTime { get; set; }

    public int CompressionCount { get; set; }
    public int VentilationCount { get; set; }

    public List<ManekenData> ManekenDatas { get; set; }
      = new List<ManekenData>();

    public SessionData() { }
  }
}
