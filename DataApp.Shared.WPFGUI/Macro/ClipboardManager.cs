using System;
using System.Windows;

namespace DataApp.Shared.WPFGUI.Macro
{
    /// <summary>
    /// Keeps track of whether the system clipboard holds data the programs can paste. The check is
    /// made when a window is activated (the clipboard may have changed while another program had
    /// focus) and its answer is kept for the paste commands.
    /// </summary>
    public static class ClipboardManager
    {
        private static bool s_haveClipboardData;

        /// <summary>
        /// The folder where copied cell blocks are kept between copy and paste.
        /// </summary>
        public static string TempDataPath { get; set; }

        /// <summary>
        /// Reads the clipboard: it holds data to paste when it holds text (which includes CSV).
        /// A clipboard that another program holds open counts as empty.
        /// </summary>
        public static void CheckClipboardData()
        {
            try
            {
                s_haveClipboardData = Clipboard.ContainsText() || Clipboard.ContainsData(DataFormats.CommaSeparatedValue);
            }
            catch (Exception)
            {
                s_haveClipboardData = false;
            }
        }

        /// <summary>
        /// The answer of the last CheckClipboardData.
        /// </summary>
        public static bool HaveClipboardData()
        {
            return s_haveClipboardData;
        }
    }
}
