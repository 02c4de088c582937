// Plain stand-in for the Fluent ribbon controls (no served package): a ribbon button labelled by its header.
using System.Windows;

namespace Fluent
{
    /// <summary>
    /// A button whose Header is its label.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(Button), new PropertyMetadata(null, (d, e) => ((Button)d).Content = e.NewValue));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }
}
