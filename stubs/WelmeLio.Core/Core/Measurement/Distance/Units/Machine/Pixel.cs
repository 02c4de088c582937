// Replacement for the framework's distance measurement (WelmeLio.Core.Measurement); called members only.
namespace WelmeLio.Core.Measurement.Distance.Units.Machine
{
    /// <summary>The device-independent pixel: 96 to the inch.</summary>
    public class Pixel : DistanceUnit
    {
        public Pixel()
            : base("pixel", 96.0)
        {
        }
    }
}
