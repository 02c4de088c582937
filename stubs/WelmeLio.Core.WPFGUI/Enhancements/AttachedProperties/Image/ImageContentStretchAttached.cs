// Replacement for the framework's content stretch switch (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Image
{
    /// <summary>A content control with Uniform true stretches its content over its whole area.</summary>
    public static class ImageContentStretchAttached
    {
        public static readonly DependencyProperty UniformProperty =
            DependencyProperty.RegisterAttached("Uniform", typeof(bool), typeof(ImageContentStretchAttached), new PropertyMetadata(false, OnUniformChanged));

        public static bool GetUniform(DependencyObject element)
        {
            return (bool)element.GetValue(UniformProperty);
        }

        public static void SetUniform(DependencyObject element, bool value)
        {
            element.SetValue(UniformProperty, value);
        }

        private static void OnUniformChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is ContentControl contentControl)
            {
                if ((bool)args.NewValue)
                {
                    contentControl.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    contentControl.VerticalContentAlignment = VerticalAlignment.Stretch;
                }
                else
                {
                    contentControl.ClearValue(Control.HorizontalContentAlignmentProperty);
                    contentControl.ClearValue(Control.VerticalContentAlignmentProperty);
                }
            }
        }
    }
}
