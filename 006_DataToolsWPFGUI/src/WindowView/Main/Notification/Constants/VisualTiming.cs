/*
 * Uses the same constant names as the Main.Constant VisualTiming class but with shorter task and
 * message keep times, so a caller's using directive decides which values apply.
 */
namespace DataTools.WPFGUI.WindowView.Main.Notification.Constants
{
    
    public static class VisualTiming
    {

        public const int TIME_SHOW_TASKS = 350;
        public const int TIME_KEEP_TASKS = 350;
        public const int TIME_KEEP_MESSAGES = 1500;
        public const int TIME_KEEP_WARNINGS = 3500;

    }
}
