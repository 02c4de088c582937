/*
 * Integer timing constants, named for showing tasks and for keeping tasks, messages and warnings.
 */
namespace DataTools.WPFGUI.WindowView.Main.Constant
{
    
    public static class VisualTiming
    {

        public const int TIME_SHOW_TASKS = 350;
        public const int TIME_KEEP_TASKS = 1000;
        public const int TIME_KEEP_MESSAGES = 2000;
        public const int TIME_KEEP_WARNINGS = 3500;

    }
}
