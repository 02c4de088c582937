// Plain stand-in for the Fluent ribbon controls (no served package): the ribbon as a tab control.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A tab control whose tabs are the ribbon tabs; the application menu is shown as its first tab.
    /// </summary>
    public class Ribbon : TabControl
    {
        public static readonly DependencyProperty MenuProperty =
            DependencyProperty.Register(nameof(Menu), typeof(UIElement), typeof(Ribbon), new PropertyMetadata(null, OnMenuChanged));

        public UIElement Menu
        {
            get => (UIElement)GetValue(MenuProperty);
            set => SetValue(MenuProperty, value);
        }

        private static void OnMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ribbon = (Ribbon)d;

            if (e.OldValue is UIElement oldMenu)
            {
                foreach (object item in ribbon.Items)
                {
                    if (item is TabItem tab && ReferenceEquals(tab.Content, oldMenu))
                    {
                        ribbon.Items.Remove(tab);
                        break;
                    }
                }
            }

            if (e.NewValue is ApplicationMenu newMenu)
            {
                ribbon.Items.Insert(0, new TabItem { Header = newMenu.Header ?? "File", Content = newMenu });
            }
        }
    }
}
