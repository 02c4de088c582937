/*
 * Severity levels for messages, with None as the zero default value.
 */
namespace DataTools.Engine.Actions.Constant
{
    public enum MessageLevel
    {
        None,
        Information,
        Success,
        Warning,
        Error
    }
}
