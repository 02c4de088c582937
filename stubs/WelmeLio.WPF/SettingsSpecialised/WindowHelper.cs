// Replacement for the framework's window helper (WelmeLio.ApplicationCore.WPF.SettingsSpecialised); called members only.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace WelmeLio.ApplicationCore.WPF.SettingsSpecialised
{
    /// <summary>
    /// Changes a window's caption buttons through its window style (the handle must exist, i.e.
    /// from OnSourceInitialized on), and sets a window to a fixed size.
    /// </summary>
    public static class WindowHelper
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public static void HideMinimizeAndMaximizeBoxes(Window window)
        {
            RemoveStyle(window, WS_MINIMIZEBOX | WS_MAXIMIZEBOX);
        }

        public static void HideMaximizeBox(Window window)
        {
            RemoveStyle(window, WS_MAXIMIZEBOX);
        }

        /// <summary>Restores the window and sets it to the given size (for demonstrations and screenshots).</summary>
        public static void SetToDemoSize(Window window, double width, double height)
        {
            window.WindowState = WindowState.Normal;
            window.Width = width;
            window.Height = height;
        }

        private static void RemoveStyle(Window window, int style)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return;
            }
            SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~style);
        }
    }
}
