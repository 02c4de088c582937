// Replacement for the framework's label target finder (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>
    /// An enabled label targets the element that follows it in its panel, so its access key
    /// (the letter after '_') moves the focus there.
    /// </summary>
    public static class LabelForTarget
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(LabelForTarget), new PropertyMetadata(false, OnEnabledChanged));

        public static bool GetEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject element, bool value)
        {
            element.SetValue(EnabledProperty, value);
        }

        private static void OnEnabledChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is Label label)
            {
                label.Loaded -= Label_Loaded;
                if ((bool)args.NewValue)
                {
                    label.Loaded += Label_Loaded;
                }
            }
        }

        private static void Label_Loaded(object sender, RoutedEventArgs e)
        {
            Label label = (Label)sender;
            if (label.Target == null && label.Parent is Panel panel)
            {
                int index = panel.Children.IndexOf(label);
                if (index >= 0 && index + 1 < panel.Children.Count)
                {
                    label.Target = panel.Children[index + 1];
                }
            }
        }
    }
}
