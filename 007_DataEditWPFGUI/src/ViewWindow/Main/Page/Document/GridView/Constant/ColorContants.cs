/*
 * Gives each view offset a hue 45 past the previous one, starting at 180: offset 2 yields 180 + 2
 * × 45 = 270.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Constant
{
    internal static class ColorContants
    {
        public const double HUE_OFFSET = 180;
        public const double HUE_SPREAD = 45;

        public static double CalcHueOffset(int viewOffset)
        {
            return (HUE_OFFSET + viewOffset * HUE_SPREAD);
        }
    }
}
