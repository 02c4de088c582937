using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Messages;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// The base of the single and multi document main windows. It binds the routed commands to the
    /// commands of the main view model (<see cref="ViewCommandBindings"/>) and holds the focus and
    /// popup placement helpers both windows use. It shows the document messages (the Lite row limit)
    /// as a banner.
    /// </summary>
    public partial class WindowMain_BaseView : ThemeWindow, IBannerWindow
    {
        #region Fields

        /// <summary>
        /// The command bindings, built on first read of <see cref="ViewCommandBindings"/>.
        /// </summary>
        private CommandBindingCollection _commandBindings;

        #endregion

        #region Constructors

        public WindowMain_BaseView()
        {
            // Gestures are loaded before the derived window builds its XAML, so they already
            // exist when its bindings use them.
            GestureMacros.LoadGestures(ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>());
        }

        #endregion

        #region Properties

        /// <summary>
        /// The main view model; null while DataContext is unset or is not a main window model.
        /// </summary>
        public WindowMainBaseModel ViewModelMain => DataContext as WindowMainBaseModel;

        /// <summary>
        /// The view model the command bindings run against.
        /// </summary>
        protected WindowMainBaseModel ViewModel => ViewModelMain;

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the window's command bindings with the view command bindings. Each binding reads
        /// the view model when it runs, so it follows a later change of DataContext.
        /// </summary>
        protected void UpdateCommandBindings()
        {
            CommandBindings.Clear();
            CommandBindings.AddRange(ViewCommandBindings);
            CommandBindings.Add(new CommandBinding(CoreCommands.Exit, ActionExit));
        }

        /// <summary>
        /// With a window manager present, every window is closed; without one, only this window.
        /// </summary>
        private void ActionExit(object sender, ExecutedRoutedEventArgs e)
        {
            var windowManager = ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>();
            if (windowManager != null)
            {
                windowManager.CloseAllWindows();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Moves the focus to the super (navigation) or sub (properties) panel. The window model's
        /// Grid activation goes on to the current page's grid views, which take Grid only from their
        /// own page; other areas, and Grid from other senders, are left to the pages (false).
        /// </summary>
        protected bool ActivateArea_Handler(object sender, FrameworkElement superPanel, FrameworkElement subPanel, MsgActivateArea message)
        {
            FrameworkElement panel;
            switch (message.Area)
            {
                case ActivationArea.Grid:
                    var page = ViewModelMain?.PageCurrent;
                    if (sender != ViewModelMain || page == null)
                    {
                        return false;
                    }

                    // Sent on at Loaded priority, so after a page change the new page's views are
                    // built and registered before it arrives.
                    Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => ViewModelMain?.Mediator.SendAll(page, message)));
                    return true;
                case ActivationArea.SuperPanel:
                    panel = superPanel;
                    break;
                case ActivationArea.SubPanel:
                    panel = subPanel;
                    break;
                default:
                    return false;
            }

            // Focus is deferred to Loaded priority so the panel's children exist and are laid out
            // before FindAndFocusChild searches them.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => FocusHelper.FindAndFocusChild(panel)));
            return true;
        }

        /// <summary>
        /// Focuses the page view of the selected tab, once the newly selected content is built.
        /// </summary>
        protected void TabControlFocus(TabControl tabControl)
        {
            if (tabControl == null)
            {
                return;
            }

            // The page view is the UserControl whose DataContext is the selected item.
            var selected = tabControl.SelectedItem;
            var page = tabControl.FindVisualChildren<UserControl>().FirstOrDefault(child => child.DataContext == selected);
            if (page != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => { page.Focus(); }));
            }
        }

        /// <summary>
        /// Places a command popup at the center top of the target, or above it where there isn't
        /// the space. The popup is sized to a third of the window first.
        /// </summary>
        protected CustomPopupPlacement[] GetPopupPlacementCommand(Popup popup, Size popupSize, Size targetSize, Point offset)
        {
            popup.Width = ActualWidth / 3;
            popup.Height = ActualHeight / 3;

            var placement1 = new CustomPopupPlacement(new Point(targetSize.Width / 2 - popupSize.Width / 2, 10), PopupPrimaryAxis.Vertical);
            var placement2 = new CustomPopupPlacement(new Point(targetSize.Width / 2 - popupSize.Width / 2, -popupSize.Height - 10), PopupPrimaryAxis.Vertical);
            return new[] { placement1, placement2 };
        }

        #endregion
    }
}
