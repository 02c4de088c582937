// Replacement for the framework's window placement settings (WelmeLio.ApplicationCore.WPF.SettingsSpecialised); called members only.
using System;
using System.Windows;
using WelmeLio.Core.Architecture.Settings;

namespace WelmeLio.ApplicationCore.WPF.SettingsSpecialised
{
    /// <summary>Keeps a window's place, size and maximised state in settings and puts them back.</summary>
    public class WindowPosition
    {
        private readonly Setting _settings;

        public WindowPosition(Setting settings)
        {
            _settings = settings;
        }

        /// <summary>Stores the window's place and size (those it had before being maximised).</summary>
        public void WindowToSettings(Window window)
        {
            var bounds = window.WindowState == WindowState.Normal
                ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight)
                : window.RestoreBounds;
            if (bounds.IsEmpty || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            _settings.SetValue("Left", bounds.Left);
            _settings.SetValue("Top", bounds.Top);
            _settings.SetValue("Width", bounds.Width);
            _settings.SetValue("Height", bounds.Height);
            _settings.SetValue("Maximized", window.WindowState == WindowState.Maximized);
        }

        /// <summary>Puts back the stored place and size; a window never stored keeps its own.</summary>
        public void SettingsToWindow(Window window)
        {
            SettingsToWindow(window, double.NaN, double.NaN);
        }

        /// <summary>Puts back the stored place and size; a window never stored gets the default size, centred.</summary>
        public void SettingsToWindow(Window window, double defaultWidth, double defaultHeight)
        {
            double width = _settings.GetValue("Width", defaultWidth);
            double height = _settings.GetValue("Height", defaultHeight);
            if (!double.IsNaN(width) && !double.IsNaN(height))
            {
                // Never larger than the screen's working area.
                window.Width = Math.Min(width, SystemParameters.WorkArea.Width);
                window.Height = Math.Min(height, SystemParameters.WorkArea.Height);
            }

            double left = _settings.GetValue("Left", double.NaN);
            double top = _settings.GetValue("Top", double.NaN);
            if (!double.IsNaN(left) && !double.IsNaN(top))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = Math.Max(SystemParameters.VirtualScreenLeft, Math.Min(left, SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - 100));
                window.Top = Math.Max(SystemParameters.VirtualScreenTop, Math.Min(top, SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - 100));
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            if (_settings.GetValue("Maximized", false))
            {
                window.WindowState = WindowState.Maximized;
            }
        }
    }
}
