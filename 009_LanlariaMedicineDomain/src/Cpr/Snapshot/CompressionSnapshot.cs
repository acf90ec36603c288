/*
 * Scores a set of Compression objects at one moment of a session, with thresholds taken from
 * Configuration. The constructor calls the calculators in dependency order: HandPositionEfficiency
 * needs RightHandPositionPercent, RateEfficiency needs TotalRate, and CompressionEfficiency takes
 * all four efficiencies computed before it. Rate and hand calculations look only at compressions
 * with IsEnded set, while release and depth use every compression. Every calculator except
 * CurrentRate is static and can be used on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Domain.Cpr.Session;
using Lanlaria.Medicine.Domain.Cpr.Utils;

namespace Lanlaria.Medicine.Domain.Cpr.Snapshot
{
  public class CompressionSnapshot
  {
    public double TotalRate { set; get; }
    public double CurrentRate { set; get; }
    public double RealeaseEfficiency { set; get; }
    public double AverageDepth { get; set; }
    public double DepthEfficiency { set; get; }
    public double RateEfficiency { set; get; }
    public double CompressionEfficiency { set; get; }
    public double RightHandPositionPercent { set; get; }
    public double HandPositionEfficiency { set; get; }

    private TimeSpan totalTime;

    public CompressionSnapshot(ICollection<Compression> compressions, TimeSpan sessionTime, Configuration config)
    {
      RealeaseEfficiency = CalculateRealeaseEfficiency(compressions, config.RealeaseEfficiencyParameter);
      TotalRate = CalculateTotalRate(compressions);
      AverageDepth = CalculateAverageDepth(compressions);
      DepthEfficiency = CalculateDepthEfficiency(compressions, config.DepthEfficiencyParameter);
      RightHandPositionPercent = CalculateRightHandPositionPercent(compressions);
      HandPositionEfficiency = CalculateHandPositionEfficiency(RightHandPositionPercent);
      RateEfficiency = CalculateRateEfficiency(TotalRate, config.CompressionRateEfficiencyParameter);
      CompressionEfficiency = CalculateCompressionEfficiency(RealeaseEfficiency, DepthEfficiency, RateEfficiency, HandPositionEfficiency);
      CurrentRate = CalculateCurrentRate(compressions, config.CurrentRateTimeInSeconds);
      totalTime = sessionTime;
    }

    /// <summary>
    /// A compression counts as right-handed if any of its readings has Hands set; 3 such out of 4
    /// ended gives 75. No ended compressions gives 0.
    /// </summary>
    public static double CalculateRightHandPositionPercent(ICollection<Compression> compressions)
    {
      var compressionList = compressions.Where(i => i.IsEnded).ToList();
      var trueRightHand = compressionList.Count(compression => compression.Data.Any(data => data.Hands));
      return compressionList.Count == 0
        ? 0
        : trueRightHand / (float)compressionList.Count * 100;
    }

    //формула снята с графика зависимости положения рук от эффективности
    public static double CalculateHandPositionEfficiency(double rightPositionPercent)
    {
      // At x = 100 the polynomial gives about 99.9, and at x = 0 it gives 30.55.
      var x = rightPositionPercent;
      return 30.5506
             - 0.2133459 * x
             + 0.00971737 * x.Pow(2)
             + 0.0001654399 * x.Pow(3)
             - 1.71911 * 10.Pow(-6) * x.Pow(4);
    }

    //вычисляется ритм в минуту
    public static double CalculateTotalRate(ICollection<Compression> compressions)
    {
      // Each ended compression needs at least one reading, since First and Last throw on an empty
      // sequence. Ten compressions spanning 6 seconds from first reading to last give 60 / 6 * 10
      // = 100.
      var compressionList = compressions.Where(compression => compression.IsEnded).ToList();
      if (compressionList.Count < 2) return 0;
      var timeSpan = compressionList.Last().Data.Last().DateTime - compressionList.First().Data.First().DateTime;
      return 60 / (timeSpan.TotalSeconds) * compressionList.Count;
    }
    
    //процент попадания в интервал [100, 120]
    public static double CalculateRatePercent(ICollection<Compression> compressions)
    {
      if (compressions.Count == 0)
      {
        return 0;
      }

      double rate = CalculateTotalRate(compressions);
      // A rate at or below 100 is its own percentage, so 60 gives 60. At 120 or above it drops by
      // the overshoot in percent, so 144 gives 100 - 20 = 80.
      return rate <= 100 ? rate.Clamp(0, 100)
        : rate >= 120 ? (100 - (rate * 100 / 120 - 100)).Clamp(0, 100)
        : 100;
    }

    public static double CalculateRealeaseEfficiency(ICollection<Compression> compressions, double realeaseEfficiencyParameter)
    {
      // Each release within [0, parameter] scores from 100 down to 0 linearly, and any other
      // release scores 0 but still counts in the divisor. With parameter 30, releases 0, 15 and 40
      // give (100 + 50 + 0) / 3 = 50.
      return compressions.Count > 0
        ? compressions
            .Where(compression => 0 <= compression.Release && compression.Release <= realeaseEfficiencyParameter)
            .Sum(compression => 100 - 100 * compression.Release / realeaseEfficiencyParameter) / compressions.Count
        : 0;
    }

    public static int CalculateAverageDepth(ICollection<Compression> compressions)
    {
      var size = compressions.Count;
      // Integer division truncates, so depths 40 and 41 average to 40.
      return size == 0 ? size : compressions.Sum(compression => compression.Depth) / size;
    }

    public static int CalculateDepthEfficiency(ICollection<Compression> compressions, int depthEfficiencyParameter)
    {
      var x = depthEfficiencyParameter;
      if (compressions.Count > 0)
      {
        var sum = 0;
        foreach (var compression in compressions)
        {
          // The offset x shifts both bounds down. With x = 0, depth 40 scores 5 * 10 = 50, depths
          // from 50 up score 100, and anything under 30 scores 0.
          if (30 - x <= compression.Depth && compression.Depth < 50 - x)
            sum += 5 * (-30 + compression.Depth + x);
          if (50 - x <= compression.Depth)
            sum += 100;
        }
        return sum / compressions.Count;
      }
      return 0;
    }

    public static int CalculateRightDepthPercent(ICollection<Compression> compressions, int depthEfficiencyParameter)
    {
      var x = depthEfficiencyParameter;
      if (compressions.Count > 0)
      {
        var sum = 0;
        foreach (var compression in compressions)
        {
          // Gives the share of compressions at least 30 - x deep, truncated to a whole percent.
          if (30 - x <= compression.Depth) sum += 100;          
        }
        return sum / compressions.Count;
      }
      return 0;
    }

    public static double CalculateRateEfficiency(double totalRate, int offset)
    {
      double efficiency;
      // Inside the widened 100..120 band the score is 100. Outside it falls along a sine to 0,
      // reached 100 below and above the band. With offset 0, a rate of 80 gives
      // sin(0.3π)*50+50 ≈ 90.
      if (totalRate < 100 - offset)
        efficiency = Math.Sin((totalRate + offset) / 100 * Math.PI - Math.PI / 2) * 50 + 50;
      else if (totalRate > 120 + offset)
        efficiency = Math.Sin(Math.Min((totalRate - 120 - offset) / 100, 1) * Math.PI + Math.PI / 2) * 50 + 50;
      else
        efficiency = 100;
      return efficiency;
    }

    public static double CalculateCompressionEfficiency(double realeaseEff, double depthEff, double rateEff, double handPositionEff)
    {
      // The weakest efficiency decides the result. Scores of 95 or more are rounded up to 100, so
      // 96 becomes 100 while 94 stays 94.
      var result = new[] { realeaseEff, depthEff, rateEff, handPositionEff }.Min();
      if (result >= 95)
        result = 100;
      return result;
    }

    private double CalculateCurrentRate(ICollection<Compression> compressions, int currentRateTimeInSeconds)
    {
      var ended = compressions.Where(compression => compression.IsEnded).ToList();

      var takeCount = 5;
      // Takes the ended compressions that start at most currentRateTimeInSeconds before the last
      // one ends. Fewer than five of them give 0.
      var take = ended.Where(compression => (ended.Last().Data.Last().DateTime - compression.Data.First().DateTime).TotalSeconds <= currentRateTimeInSeconds).ToList();
      
      // An empty ended list never reaches the lambda that calls ended.Last, so it also ends here
      // with 0.
      if (take.Count < takeCount)
      {
        return 0;
      }

      var span = new TimeSpan();
      for (int i = 1; i < take.Count; i++)
      {
        var ts = take[i].Data.First().DateTime - take[i - 1].Data.Last().DateTime;
        // Only gaps under one second between consecutive compressions are added, so a longer pause
        // does not lower the current rate.
        if (ts.TotalSeconds < 1)
        {
          span += ts;
        }
      }
      
      // Five compressions of 0.3 s each with four 0.2 s gaps give 60 * 5 / (0.8 + 1.5) ≈ 130.4.
      return 60 * take.Count / (span.TotalSeconds + take.Sum(compression => (compression.Data.Last().DateTime - compression.Data.First().DateTime).TotalSeconds));
    }
  }
}
