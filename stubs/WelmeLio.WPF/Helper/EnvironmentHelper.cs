// Replacement for the framework's environment helper (WelmeLio.ApplicationCore.WPF.Helper); called members only.
using System.ComponentModel;
using System.Windows;

namespace WelmeLio.ApplicationCore.WPF.Helper
{
    public static class EnvironmentHelper
    {
        private static readonly DependencyObject Probe = new DependencyObject();

        /// <summary>True when the code runs inside a XAML designer rather than the program.</summary>
        public static bool InDesignMode()
        {
            return DesignerProperties.GetIsInDesignMode(Probe);
        }
    }
}
