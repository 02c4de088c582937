/*
 * Holds a constant string that names a custom clipboard format.
 */
namespace DataEdit.WPFGUI.Macro
{
    public class InteractiveExchange
    {
        public const string ClipboardFormatJob = "Job.json.exchange";
    }
}
