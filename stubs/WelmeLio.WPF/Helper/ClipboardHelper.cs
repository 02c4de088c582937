// Replacement for the framework's clipboard helper (WelmeLio.ApplicationCore.WPF.Helper); called members only.
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;

namespace WelmeLio.ApplicationCore.WPF.Helper
{
    /// <summary>
    /// Puts data on and reads text from the Windows clipboard, trying again for a moment when
    /// another program holds it open, and names the window that holds it when it stays locked.
    /// </summary>
    public static class ClipboardHelper
    {
        private const int Attempts = 10;
        private const int RetryDelayMilliseconds = 50;

        [DllImport("user32.dll")]
        private static extern IntPtr GetOpenClipboardWindow();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        /// <summary>Puts the data on the clipboard (copy: keep it there after the program ends).</summary>
        public static void SetDataObjectSafe(object data, bool copy)
        {
            Retry(() => Clipboard.SetDataObject(data, copy));
        }

        public static void SetText(string text)
        {
            Retry(() => Clipboard.SetText(text ?? string.Empty));
        }

        /// <summary>The text of the clipboard data (Unicode text first, then plain text); empty when it holds none.</summary>
        public static string GetClipboardText(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                return string.Empty;
            }
            if (dataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                return dataObject.GetData(DataFormats.UnicodeText) as string ?? string.Empty;
            }
            if (dataObject.GetDataPresent(DataFormats.Text))
            {
                return dataObject.GetData(DataFormats.Text) as string ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>The title of the window that holds the clipboard open; empty when none does or it has no title.</summary>
        public static string GetLockingWindowText()
        {
            try
            {
                IntPtr window = GetOpenClipboardWindow();
                if (window == IntPtr.Zero)
                {
                    return string.Empty;
                }
                var text = new StringBuilder(256);
                GetWindowText(window, text, text.Capacity);
                return text.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>Runs the clipboard call, trying again while the clipboard is busy; the last failure is thrown.</summary>
        private static void Retry(Action action)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (ExternalException) when (attempt < Attempts)
                {
                    Thread.Sleep(RetryDelayMilliseconds);
                }
            }
        }
    }
}
