// Replacement for the framework's distance measurement (WelmeLio.Core.Measurement); called members only.
using WelmeLio.Core.Measurement.Distance.Interface;
using WelmeLio.Core.Measurement.Distance.Units.Machine;

namespace WelmeLio.Core.Measurement.Distance
{
    public static class LengthHelper
    {
        /// <summary>A distance of the number of the unit.</summary>
        public static ILength FromUnits(double value, IDistanceUnit unit)
        {
            return new Length(value, unit);
        }

        /// <summary>The distance in another unit.</summary>
        public static ILength Convert(ILength length, IDistanceUnit unit)
        {
            return new Length(length.Value / length.Unit.PerInch * unit.PerInch, unit);
        }

        /// <summary>The unit of the name (pixel, point, inch, cm, mm); pixels when the name is none of them.</summary>
        public static IDistanceUnit CreateUnit(string name)
        {
            switch ((name ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "point":
                case "pt":
                    return new DistanceUnit("point", 72.0);
                case "inch":
                case "in":
                    return new DistanceUnit("inch", 1.0);
                case "centimeter":
                case "centimetre":
                case "cm":
                    return new DistanceUnit("centimeter", 2.54);
                case "millimeter":
                case "millimetre":
                case "mm":
                    return new DistanceUnit("millimeter", 25.4);
                default:
                    return new Pixel();
            }
        }
    }
}
