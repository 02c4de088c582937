// Replacement for the framework's banner messages (WelmeLio.ApplicationCore.WPF); called members only.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace WelmeLio.ApplicationCore.WPF.Banner.Helper
{
    /// <summary>Shows a short message across the top of a window for a few seconds.</summary>
    public static class BannerHelper
    {
        private static readonly TimeSpan ShowFor = TimeSpan.FromSeconds(5);

        public static void UpdateBannerMessage(Window window, string message)
        {
            if (window == null || string.IsNullOrEmpty(message))
            {
                return;
            }

            var banner = new Popup
            {
                PlacementTarget = window,
                Placement = PlacementMode.Relative,
                AllowsTransparency = true,
                StaysOpen = true,
                Child = new Border
                {
                    Padding = new Thickness(12, 6, 12, 6),
                    Background = SystemColors.InfoBrush,
                    BorderBrush = SystemColors.ActiveBorderBrush,
                    BorderThickness = new Thickness(1),
                    Width = Math.Max(100, window.ActualWidth),
                    Child = new TextBlock { Text = message, Foreground = SystemColors.InfoTextBrush, TextWrapping = TextWrapping.Wrap }
                }
            };
            banner.IsOpen = true;

            var timer = new DispatcherTimer { Interval = ShowFor };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                banner.IsOpen = false;
            };
            timer.Start();
        }
    }
}
