// Replacement for the framework's distance measurement (WelmeLio.Core.Measurement); called members only.
namespace WelmeLio.Core.Measurement.Distance.Interface
{
    /// <summary>A distance: a number of a unit.</summary>
    public interface ILength
    {
        double Value { get; }

        IDistanceUnit Unit { get; }
    }
}
