// Replacement for the framework's application log (WelmeLio.Core); called members only.
namespace WelmeLio.Core.Architecture.Logging
{
    /// <summary>The application's log; messages reach the sinks added to Output.</summary>
    public static class AppLog
    {
        public static LogOutput Output { get; } = new LogOutput();
    }
}
