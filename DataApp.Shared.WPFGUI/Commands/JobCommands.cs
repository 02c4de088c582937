/*
 * Each job command is built through RoutedUICommandEx, which takes the name before the display
 * text and so swaps the order RoutedUICommand itself uses, with JobCommands as the owner type.
 */
using DataApp.Shared.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Commands
{
    /// <summary>
    /// Routed commands that open or create jobs.
    /// </summary>
    public static class JobCommands
    {
        public static RoutedUICommandEx JobOpen = new("JobOpen", "Open Job", typeof(JobCommands));

        public static RoutedUICommandEx JobFromFile = new("JobFromFile", "Job From File", typeof(JobCommands));

        public static RoutedUICommandEx JobFromDirectory = new("JobFromDirectory", "Job From Directory", typeof(JobCommands));

        public static RoutedUICommandEx JobBatchFile = new("JobBatchFile", "Job Batch File", typeof(JobCommands));

        public static RoutedUICommandEx JobQuick = new("JobQuick", "Quick Job", typeof(JobCommands));
    }
}
