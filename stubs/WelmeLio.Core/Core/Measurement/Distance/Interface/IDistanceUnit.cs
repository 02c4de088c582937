// Replacement for the framework's distance measurement (WelmeLio.Core.Measurement); called members only.
namespace WelmeLio.Core.Measurement.Distance.Interface
{
    /// <summary>A unit of distance: its name and how many of it make an inch.</summary>
    public interface IDistanceUnit
    {
        string Name { get; }

        double PerInch { get; }
    }
}
