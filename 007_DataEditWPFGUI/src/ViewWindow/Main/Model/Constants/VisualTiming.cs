/*
 * Integer timing constants for showing and keeping tasks, messages and warnings; warnings are kept
 * longest.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Constants
{
    public static class VisualTiming
    {
        public const int TIME_SHOW_TASKS = 350;
        public const int TIME_KEEP_TASKS = 350;
        public const int TIME_KEEP_MESSAGES = 1500;
        public const int TIME_KEEP_WARNINGS = 3500;

    }
}
