// Replacement for the framework's themed window (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using WelmeLio.Core.MVVM.Interface.DragDrop;

namespace WelmeLio.Core.WPFGUI.Theme.WindowStyle
{
    /// <summary>
    /// The programs' window base: a plain Window that takes the theme's background and
    /// foreground brushes (set by the visual service) when they are present. Data dropped on the
    /// window goes to its model when the model is an <see cref="IDropable"/> that takes it.
    /// </summary>
    public class ThemeWindow : Window
    {
        public ThemeWindow()
        {
            SetResourceReference(BackgroundProperty, "Brush.Background");
            SetResourceReference(ForegroundProperty, "Brush.Foreground");

            DataContextChanged += (sender, e) => AllowDrop = e.NewValue is IDropable;
            DragOver += (sender, e) =>
            {
                if (DataContext is IDropable dropable && dropable.CanDropData(e.Data, null))
                    e.Effects = dropable.DropSupportsMove() ? DragDropEffects.Move : DragDropEffects.Copy;
            };
            Drop += (sender, e) =>
            {
                if (DataContext is IDropable dropable && dropable.CanDropData(e.Data, null))
                    dropable.DropData(e.Data, null);
            };
        }
    }
}
