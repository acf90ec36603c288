/*
 * Tuning values for CompressionSnapshot. DepthEfficiencyParameter and
 * CompressionRateEfficiencyParameter default to 0, which leaves the depth thresholds and the
 * 100..120 rate band unshifted.
 */
namespace Lanlaria.Medicine.Domain.Cpr.Snapshot
{
  public class Configuration
  {
    public int RealeaseEfficiencyParameter { get; set; } = 30;

    public int DepthEfficiencyParameter { get; set; }
    public int CompressionRateEfficiencyParameter { get; set; }
    public int VentilationEfficiencyParameter1 { get; set; } = 40;
    public int VentilationEfficiencyParameter2 { get; set; } = 400;
    public int CompressionTotalEfficiencyCoef { get; set; } = 75;
    public int VentilationTotalEfficiencyCoef { get; set; } = 25;
    public int CurrentRateTimeInSeconds { get; set; } = 5;
  }
}
