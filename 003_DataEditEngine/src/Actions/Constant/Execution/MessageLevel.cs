/*
 * Severity of an action's result message, from None up to Error.
 */
namespace DataEdit.Engine.Actions.Constant.Execution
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
