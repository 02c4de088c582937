/*
 * Ranks message severity in five steps, from None at 0 up to Error at 4.
 */
namespace DataTools.WPFGUI.WindowView.Main.Constant
{
    public enum MessageLevel
    {
        None = 0,
        Information =1,
        Success =2,
        Warning = 3,
        Error = 4
    }
}
