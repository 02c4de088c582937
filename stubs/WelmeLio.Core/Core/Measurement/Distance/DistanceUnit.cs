// Replacement for the framework's distance measurement (WelmeLio.Core.Measurement); called members only.
using WelmeLio.Core.Measurement.Distance.Interface;

namespace WelmeLio.Core.Measurement.Distance
{
    /// <summary>A unit of distance; units of the same name are equal.</summary>
    public class DistanceUnit : IDistanceUnit
    {
        public DistanceUnit(string name, double perInch)
        {
            Name = name;
            PerInch = perInch;
        }

        public string Name { get; }

        public double PerInch { get; }

        public override bool Equals(object obj)
        {
            return obj is IDistanceUnit other && string.Equals(Name, other.Name, System.StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return Name.ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
