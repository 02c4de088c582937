namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Constant
{
    /// <summary>
    /// Hue values used to colour views, in degrees.
    /// </summary>
    internal static class ColorContants
    {
        #region Constants

        /// <summary>
        /// Начало диапазона по умолчанию
        /// </summary>
        public const double HUE_OFFSET = 180; 

        /// <summary>
        /// Разброс диапазона по умолчанию
        /// </summary>
        public const double HUE_SPREAD = 45;

        #endregion

        #region Functions

        /// <summary>
        /// Each view index moves the hue by HUE_SPREAD from HUE_OFFSET: index 2 gives 180 + 2 * 45
        /// = 270.
        /// </summary>
        public static double CalcHueOffset(int viewOffset) => HUE_OFFSET + (viewOffset * HUE_SPREAD);

        #endregion
    }
}
