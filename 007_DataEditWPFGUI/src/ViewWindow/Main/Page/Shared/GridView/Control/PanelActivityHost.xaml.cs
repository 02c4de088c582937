/*
 * Host control for activity panels whose code-behind expands a collapsed panel when the user
 * clicks it. The handler listens to the tunnelling PreviewMouseDown and skips clicks that land
 * inside a Button. Otherwise it clears ActivityPanelCollapsed on the IDocumentView found in
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WelmeLio.Core.WPFGUI.Extensions;

using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Control
{
    /// <summary>
    /// Вставной компонент для активных панелей
    /// </summary>
    public partial class PanelActivityHost : UserControl
    {
        #region Constructors

        public PanelActivityHost()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Because this is a Preview event, it runs before children see the click, and since it
        /// never sets e.Handled, the click still reaches the inner elements afterwards.
        /// </summary>
        private void StackPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject? originalSource = e.OriginalSource as DependencyObject;

            // если кликнули по кнопке — выходим
            if (originalSource?.FindVisualParent<Button>() != null)
                return;

            // иначе — разворачиваем панель
            if (this.DataContext is IDocumentView view)
            {
                // If DataContext does not implement IDocumentView, the click has no effect.
                view.ActivityPanelCollapsed = false;
            }
        }
    }
}
