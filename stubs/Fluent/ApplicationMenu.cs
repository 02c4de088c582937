// Plain stand-in for the Fluent ribbon controls (no served package): the application (file) menu.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// The menu items beside a right pane, such as a list of recent files.
    /// </summary>
    public class ApplicationMenu : HeaderedItemsControl
    {
        public static readonly DependencyProperty RightPaneContentProperty =
            DependencyProperty.Register(nameof(RightPaneContent), typeof(object), typeof(ApplicationMenu), new PropertyMetadata(null));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register(nameof(IsDropDownOpen), typeof(bool), typeof(ApplicationMenu), new PropertyMetadata(false));

        public object RightPaneContent
        {
            get => GetValue(RightPaneContentProperty);
            set => SetValue(RightPaneContentProperty, value);
        }

        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }
    }
}
