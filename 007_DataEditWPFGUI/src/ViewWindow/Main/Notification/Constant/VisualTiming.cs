/*
 * Display timings for notification tasks, messages and warnings; warnings are kept longest, at
 * 3500 against 1500.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.Constant
{
    public static class VisualTiming
    {
        public const int TIME_SHOW_TASKS = 350;
        public const int TIME_KEEP_TASKS = 350;
        public const int TIME_KEEP_MESSAGES = 1500;
        public const int TIME_KEEP_WARNINGS = 3500;

    }
}
