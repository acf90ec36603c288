/*
 * Immutable defibrillator state compared by value: the properties are get-only and are set only by
 * the full constructor, and the parameterless one leaves all of them at their defaults. The ==
 * operator, the private Equals and GetHashCode each cover the same eleven properties, so equal
 * instances hash alike, and a new property must be added to all three.
 */
namespace Lanlaria.Medicine.Domain.Defibrillator
{
  public class DefibrillatorData
  {
    public DefibrillatorData()
    {
    }

    public DefibrillatorData(bool electrodesConnected,
      bool cuff,
      bool defibrillator,
      bool stimulant,
      bool impulse,
      DefibrillatorStates defibrillatorState,
      int energy,
      bool stimulantMode,
      int speed,
      int time,
      int amperage)
    {
      ElectrodesConnected = electrodesConnected;
      Cuff = cuff;
      Defibrillator = defibrillator;
      Stimulant = stimulant;
      Impulse = impulse;
      DefibrillatorState = defibrillatorState;
      Energy = energy;
      StimulantMode = stimulantMode;
      Speed = speed;
      Time = time;
      Amperage = amperage;
    }

    public bool ElectrodesConnected { get; }
    public bool Cuff { get; }
    public bool Defibrillator { get; }
    public bool Stimulant { get; }
    public bool Impulse { get; }

    public DefibrillatorStates DefibrillatorState { get; }
    public int Energy { get; }
    public bool StimulantMode { get; }
    public int Speed { get; }
    public int Time { get; }
    public int Amperage { get; }

    /// <summary>
    /// Either operand being null gives false, including when both are null. So x == null is always
    /// false and x != null is always true, even for a null x, while ReferenceEquals checks behave
    /// normally.
    /// </summary>
    public static bool operator ==(DefibrillatorData data1, DefibrillatorData data2)
    {
      if (!ReferenceEquals(data2, null) && !ReferenceEquals(data1, null)
                        && data1.ElectrodesConnected == data2.ElectrodesConnected
                        && data1.Cuff == data2.Cuff
                        && data1.Defibrillator == data2.Defibrillator
                        && data1.Stimulant == data2.Stimulant
                        && data1.Impulse == data2.Impulse
                        && data1.DefibrillatorState == data2.DefibrillatorState
                        && data1.Energy == data2.Energy
                        && data1.StimulantMode == data2.StimulantMode
                        && data1.Speed == data2.Speed
                        && data1.Time == data2.Time
                        && data1.Amperage == data2.Amperage)
      {
        return true;
      }
      return false;
    }

    public static bool operator !=(DefibrillatorData data1, DefibrillatorData data2)
    {
      return !(data1 == data2);
    }

    /// <summary>
    /// Assumes other is non-null; it is reached only from the override below, after the null and
    /// type checks.
    /// </summary>
    private bool Equals(DefibrillatorData other)
    {
      return ElectrodesConnected == other.ElectrodesConnected &&
             Cuff == other.Cuff &&
             Defibrillator == other.Defibrillator &&
             Stimulant == other.Stimulant &&
             Impulse == other.Impulse &&
             DefibrillatorState == other.DefibrillatorState &&
             Energy == other.Energy &&
             StimulantMode == other.StimulantMode &&
             Speed == other.Speed &&
             Time == other.Time &&
             Amperage == other.Amperage;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact runtime type must match, so an instance of a derived type never equals a base
      // instance.
      if (obj.GetType() != GetType()) return false;
      return Equals((DefibrillatorData) obj);
    }

    public override int GetHashCode()
    {
      // unchecked lets the multiplications wrap on overflow instead of throwing. Each step
      // multiplies by 397 and XORs in the next property, with the enum cast to its int value.
      unchecked
      {
        int hashCode = ElectrodesConnected.GetHashCode();
        hashCode = (hashCode * 397) ^ Cuff.GetHashCode();
        hashCode = (hashCode * 397) ^ Defibrillator.GetHashCode();
        hashCode = (hashCode * 397) ^ Stimulant.GetHashCode();
        hashCode = (hashCode * 397) ^ Impulse.GetHashCode();
        hashCode = (hashCode * 397) ^ (int) DefibrillatorState;
        hashCode = (hashCode * 397) ^ Energy;
        hashCode = (hashCode * 397) ^ StimulantMode.GetHashCode();
        hashCode = (hashCode * 397) ^ Speed;
        hashCode = (hashCode * 397) ^ Time;
        hashCode = (hashCode * 397) ^ Amperage;
        return hashCode;
      }
    }
  }
}
