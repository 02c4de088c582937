/*
 * Display durations for notification tasks, messages and warnings; warnings stay longest.
 */
using System;

namespace DataTools.WPFGUI.WindowView.Main.Notification.Constant
{
  public static class VisualTiming
  {
    public const Int32 TIME_SHOW_TASKS = 350;
    public const Int32 TIME_KEEP_TASKS = 1000;
    public const Int32 TIME_KEEP_MESSAGES = 2000;
    public const Int32 TIME_KEEP_WARNINGS = 3500;
  }
}
