/*
 * Implements the main window's code-behind event handlers. These cover closing and exit, saving
 * and restoring the window position, keyboard and mouse shortcuts, and rebuilding dynamic submenus
 * each time they open. They also handle drag-and-drop reordering of document tabs, custom popup
 * placement for the status bar popups, and mediator messages that refresh the cleaner command menu
 * or move keyboard focus. Menus are regenerated from view-model and settings data on every open,
 * so they always reflect current state. The tab drag handlers share the _draggingTab flag and
 * mouse capture on tabMain, which must be cleared on every path that ends a drag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DataApp.Shared.Engine.FormatList;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Commands.Model;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using DataEdit.WPFGUI.ViewWindow.Main.Converters;
using DataEdit.WPFGUI.ViewWindow.Main.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Converters;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.MarkupExtensions;

namespace DataEdit.WPFGUI.ViewWindow.Main;

/// <summary>
///     Interaction logic for WindowMainMenu.xaml
/// </summary>
public partial class WindowMainMenu : IBannerWindow
{
    /// <summary>
    /// Handles the exit command by preferring the window manager service, so every window closes,
    /// and closing only this window when the service cannot be located.
    /// </summary>
    private void ActionExit(object sender, ExecutedRoutedEventArgs e)
    {
        // The lookup result may be null, so the branch below gives a fallback instead of assuming
        // the service is registered.
        var windowManager = ZoneApplication.Current.Services.Locate<IDataEditWindowManagerService>();
        if (windowManager != null)
            windowManager.CloseAllWindows();
        else
            Close();
    }

    #region Event Handlers

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
    }


    /// <summary>
    /// Runs in the tunnelling phase, so the window sees Escape before any focused child control can
    /// handle it.
    /// </summary>
    private void WindowMainMenu_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // The check reads both Key and SystemKey, so it catches Escape on its own and when it
        // arrives as a system key, for example with Alt held.
        if (e.Key == Key.Escape || e.SystemKey == Key.Escape)
        {
            // Escape was just pressed. Move the focus somewhere useful
            ((ZoneBase)ZoneApplication.Current).Mediator.SendAll(ViewModel?.DocumentCurrent,
                () => new MsgActivateArea(ActivationArea.Document));
        }
    }


    /// <summary>
    /// Ctrl plus double-click anywhere in the window resets the layout; a double-click without Ctrl
    /// is left for child controls.
    /// </summary>
    private void WindowMainMenu_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
        {
            // Forces a fixed 1000 by 800 window size, then resets panel widths so the inner layout
            // matches the new size.
            WindowHelper.SetToDemoSize(this, 1000, 800);
            ViewModel?.ResetPanelWidths();
        }
    }


    /// <summary>
    /// Gives the view model a veto over closing, for example to confirm unsaved work.
    /// </summary>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // ConfirmClose returning false sets Cancel, which keeps the window open and means
        // Window_Closed will not run.
        e.Cancel = !ViewModel.ConfirmClose();
    }


    /// <summary>
    /// Runs only after closing was not cancelled, and persists the window position before tearing
    /// down bindings and handlers.
    /// </summary>
    private void Window_Closed(object sender, EventArgs e)
    {
        // Writes under the same "Position" settings path that Window_DataContextChanged reads, so
        // a reopened window comes back where it was.
        var windowPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
        windowPosition.WindowToSettings(this);

        // Clearing the command bindings stops routed commands from reaching this closed window's
        // handlers.
        CommandBindings.Clear();

        // tidyup memory allocations
        Loaded                   -= Window_Loaded;
        PreviewMouseDoubleClick  -= WindowMainMenu_PreviewMouseDoubleClick;
        Closing                  -= Window_Closing;
        Closed                   -= Window_Closed;
        DataContextChanged       -= Window_DataContextChanged;
    }

    #endregion

    #region Recent

    /// <summary>
    /// Position is restored when the DataContext changes, because ViewModel.ViewSettings is only
    /// reachable once the view model has been assigned.
    /// </summary>
    private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        var windowPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
        // The 1600 and 1000 values are passed as the size arguments alongside the saved settings.
        windowPosition.SettingsToWindow(this, 1600, 1000);
    }


    /// <summary>
    /// Rebuilds the recent files submenu each time it opens. Pinned files come first, then a
    /// separator only when both lists have entries, then the view model's MRU files.
    /// </summary>
    private void RecentFiles_OnSubmenuOpened(object sender, RoutedEventArgs e)
    {
        var menu = sender as MenuItem;
        if (menu != null)
        {
            var appFacilities = ZoneApplication.Current.Services.Locate<IAppFacilitiesService>();
            var pinnedFiles   = new WelmeLio.Core.WPFGUI.Common.MRUFileCollection();
            // Clearing first means old entries never pile up across repeated openings.
            menu.Items.Clear();
            // Pinned documents are read from user settings under the "PinnedListDocument" key, not
            // from the view model.
            WelmeLio.Core.WPFGUI.SettingsSpecialised.General.FileListRead(appFacilities.UserSettings, "PinnedListDocument", pinnedFiles);
            foreach (var file in pinnedFiles)
            {
                menu.Items.Add(new MenuItem
                               {
                                   Header      = new TextBlock { Text         = file.DisplayName },
                                   Command     = DirectCommands.OpenRecentFile,
                                   CommandParameter = file.FileName,
                                   Icon        = IconDrawingImage.FetchIcon("pin-small")
                               });
            }

            // With 2 pinned and 0 recent files, no separator is added, so the menu never ends with
            // a stray divider.
            if (pinnedFiles.Count > 0 && ViewModel.DocumentMRUFiles.Count > 0)
                menu.Items.Add(new Separator());

            foreach (var file in ViewModel.DocumentMRUFiles)
            {
                // The icon name is derived from the display name, so for example different file
                // types can show different icons.
                var image = FileNameToImageConverter.GetImageName(file.DisplayName);
                var item = new MenuItem
                           {
                               Header      = new TextBlock { Text         = file.DisplayName },
                               Command     = DirectCommands.OpenRecentFile,
                               CommandParameter = file.FileName,
                               Icon        = IconDrawingImage.FetchIcon(image),
                               ToolTip     = new ToolTip { Content        = "Open '" + file.FileName + "'" }
                           };
                menu.Items.Add(item);
            }
            // When both lists are empty, a single disabled "None" item is shown so the submenu is
            // never blank.
            if (menu.Items.Count == 0) menu.Items.Add(new MenuItem { Header = "None", IsEnabled = false });
        }
    }


    /// <summary>
    /// Mirrors RecentFiles_OnSubmenuOpened for folders. It uses the "PinnedListLocation" settings
    /// key, the location MRU list and the OpenRecentLocation command.
    /// </summary>
    private void RecentLocations_OnSubmenuOpened(object sender, RoutedEventArgs e)
    {
        var menu = sender as MenuItem;
        if (menu != null)
        {
            var appFacilities   = ZoneApplication.Current.Services.Locate<IAppFacilitiesService>();
            var pinnedLocations = new WelmeLio.Core.WPFGUI.Common.MRUFileCollection();
            menu.Items.Clear();
            WelmeLio.Core.WPFGUI.SettingsSpecialised.General.FileListRead(appFacilities.UserSettings, "PinnedListLocation", pinnedLocations);
            foreach (var file in pinnedLocations)
            {
                menu.Items.Add(new MenuItem
                               {
                                   Header           = new TextBlock { Text = file.DisplayName },
                                   Command     = DirectCommands.OpenRecentLocation,
                                   CommandParameter = file.FileName,
                                   Icon        = IconDrawingImage.FetchIcon("pin-small")
                               });
            }

            if (pinnedLocations.Count > 0 && ViewModel.DocumentMRULocations.Count > 0)
                menu.Items.Add(new Separator());

            foreach (var file in ViewModel.DocumentMRULocations)
            {
                var item = new MenuItem
                           {
                               Header      = new TextBlock { Text = file.DisplayName },
                               Command     = DirectCommands.OpenRecentLocation,
                               CommandParameter = file.FileName,
                               Icon        = IconDrawingImage.FetchIcon("folder-open-filled_2-small"),
                               ToolTip     = new ToolTip { Content = "Open '" + file.FileName + "'" }
                           };
                menu.Items.Add(item);
            }
            if (menu.Items.Count == 0) menu.Items.Add(new MenuItem { Header = "None", IsEnabled = false });
        }
    }


    /// <summary>
    /// Lists one Copy Other entry per clipboard view profile, passing the profile itself as the
    /// command parameter.
    /// </summary>
    private void CopyOther_OnSubmenuOpened(object sender, RoutedEventArgs e)
    {
        var menu = sender as MenuItem;
        // The count is null when the view model or its profile list is null. Items are appended
        // only when the shared helper returns true.
        if (SharedMainMenu.TrimToLastSeparator(menu, ViewModel?.ClipboardViewProfiles?.Count))
        {
            foreach (var profile in ViewModel.ClipboardViewProfiles)
            {
                menu.Items.Add(
                    new MenuItem
                    {
                        Header      = new TextBlock { Text = profile.DisplayNameClipboard },
                        Command     = DirectCommands.CopyOther,
                        CommandParameter = profile
                    });
            }
        }
    }


    /// <summary>
    /// Builds the Move Document To submenu from the view model's filter windows, each titled by its
    /// instance title and passed as the command parameter.
    /// </summary>
    private void MoveDocumentTo_OnSubmenuOpened(object sender, RoutedEventArgs e)
    {
        var menu = sender as MenuItem;
        // The same helper gate as the Copy Other submenu, driven by the filter window count.
        if (SharedMainMenu.TrimToLastSeparator(menu, ViewModel?.FilterWindows?.Count))
        {
            foreach (var window in ViewModel.FilterWindows)
            {
                menu.Items.Add(
                    new MenuItem
                    {
                        Header = new TextBlock { Text = window.InstanceTitle },
                        Command     = DirectCommands.DocumentMoveTo,
                        CommandParameter = window,
                        Icon        = IconDrawingImage.FetchIcon("window-spreadsheet-small")
                    });
            }
        }
    }


    /// <summary>
    /// Builds one Add To Rows entry per construct view of the current document, with an icon chosen
    /// from the view's type.
    /// </summary>
    private void AddToRows_OnSubmenuOpened(object sender, RoutedEventArgs e)
    {
        var menu = sender as MenuItem;
        // Any null along ViewModel, DocumentCurrent or ConstructViews gives a null count to the
        // helper.
        if (SharedMainMenu.TrimToLastSeparator(menu, ViewModel?.DocumentCurrent?.ConstructViews?.Count))
        {
            foreach (var window in ViewModel.DocumentCurrent.ConstructViews)
            {
                menu.Items.Add(
                    new MenuItem
                    {
                        Header = new TextBlock { Text = window.DocumentView.DisplayName },
                        Command     = RowViewCommands.RowsAddConstruct,
                        CommandParameter = window,
                        Icon        = IconDrawingImage.FetchIcon(DataViewTypeToIconConverter.TypeToImageName(window.DocumentView.ViewType))
                    });
            }
        }
    }


    #endregion

    #region Drag Drag TabSet Content

    /// <summary>
    ///     Tab Control is trying to do "helpful" things by selecting the tab based on the user clicking the tab.
    ///     This makes it pointless to allow the user swap tabs with drag-drop
    ///     So implement it by hand. Sigh...
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TabControl_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // The handler is attached to elements inside a tab header, so the owning TabItem is found
        // by walking up the visual tree.
        var tabItem = (sender as FrameworkElement)?.FindVisualParent<TabItem>();
        if (tabItem != null)
        {
            // A middle click closes the tab's page through the DocumentClose command; any other
            // button selects the tab explicitly.
            if (e.ChangedButton == MouseButton.Middle)
            {
                // Middle mouse button. close the window
                if (tabItem.DataContext is IPage page)
                    DocumentCommands.DocumentClose.Execute(page, tabItem);
            }
            else
                // important: stop tab control change the content of tab item
                tabItem.IsSelected = true;
        }
    }

    /// <summary>
    /// Selecting a tab also moves keyboard focus into the page view hosted by that tab.
    /// </summary>
    private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        FocusTabControl(sender as TabControl);
    }


    private void TabControl_GotFocus(object sender, RoutedEventArgs e)
    {
    }


    /// <summary>
    /// Moves a dragged page to a new position in ViewModel.Pages. The source and target are found
    /// from the dragged TabItem and from the element under the drop point.
    /// </summary>
    private void tabcontrol_Drop(object sender, DragEventArgs e)
    {
        // -1 marks an index that was not found, and each later step runs only once the earlier
        // index has become valid.
        const int     Unknown     = -1;
        var sourceIndex = Unknown;
        var destIndex = Unknown;

        // Work out the source (this is pretty basic, uses a tabitem as the object dragged around
        // That may have to change. But it the moment it is fine and working
        var sourceItem      = e.Data.GetData(typeof(TabItem)) as TabItem;
        if (sourceItem != null)
        {
            // If this tabitem is actually a page item...
            var page = sourceItem?.DataContext as IPage;
            if (page != null)
                sourceIndex = ViewModel.Pages.IndexOf(page);
        }

        // Get the destintation. We are expecting it to be another tabitem
        if (sourceIndex > Unknown && destIndex == Unknown)
        {
            // The drop target is usually a child of a tab header, so the nearest TabItem ancestor
            // of the original source is used.
            var destItem = (e.OriginalSource as DependencyObject).FindVisualParent<TabItem>();
            if (destItem != null)
            {
                var page = destItem?.DataContext as IPage;
                if (page != null)
                    destIndex = ViewModel.Pages.IndexOf(page);
            }
        }

        // If we could not get a destination it could be the whole tab Control
        //  In that situation, get the last item from the tab control
        if (sourceIndex > Unknown && destIndex == Unknown && (e.OriginalSource as DependencyObject).FindVisualParent<TabControl>() != null)
            destIndex = ViewModel.Pages.Count - 1;

        //  We have a valid source/dest index, do the drag - drop
        if (sourceIndex > Unknown && destIndex > Unknown && sourceIndex != destIndex)
        {
            // MovePage returns the page's final index, which becomes PageIndex so the moved page
            // stays selected. With 4 pages, dropping page 0 on the empty tab strip gives
            // destination 3, and the selection follows the page there.
            destIndex = ViewModel.Pages.MovePage(sourceIndex, destIndex);
            ViewModel.PageIndex = destIndex;
        }

        // No matter what, once the drag-drop completes make sure it is stopped
        _draggingTab = false;
    }


    /// <summary>
    /// Only drags that carry a TabItem get the Move effect; other data keeps its default effects.
    /// </summary>
    private void tabcontrol_DragEnter(object sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(typeof(TabItem)))
            e.Effects = DragDropEffects.Move;
    }


    /// <summary>
    /// Polled repeatedly during the drag; releasing the left button ends the drag even if the drop
    /// event never arrives.
    /// </summary>
    private void tabitem_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
        // stop the drag-drop in case mouse capture is lost
        if (Mouse.LeftButton == MouseButtonState.Released)
        {
            // Cancelling, resetting the flag and releasing capture together return the tabs to
            // their idle state, ready for the next drag.
            e.Action     = DragAction.Cancel;
            _draggingTab = false;
            tabMain.ReleaseMouseCapture();
        }
    }


    /// <summary>
    /// Starts a tab drag when the mouse moves with the left button held, using _draggingTab so a
    /// drag already in progress is not started again.
    /// </summary>
    private void tabitem_MouseMove(object sender, MouseEventArgs e)
    {
        if (_draggingTab)
            // already active
            return;

        if (e.LeftButton == MouseButtonState.Pressed)
        {
            var tabItem = sender as TabItem;
            try
            {
                // The flag is set before DoDragDrop because that call does not return until the
                // drag ends, and mouse moves arriving meanwhile must be ignored.
                _draggingTab = true;
                tabMain.CaptureMouse();
                // The TabItem is both the drag source and the payload, which is what
                // tabcontrol_DragEnter and tabcontrol_Drop look for.
                DragDrop.DoDragDrop(tabItem, tabItem, DragDropEffects.Move);
            }
            catch (Exception)
            {
                // If the drag fails to start, the state is reset so later mouse moves can try
                // again.
                _draggingTab = false;
                tabMain.ReleaseMouseCapture();
            }
        }
    }

    #endregion

    #region GridMain Change Size

    /// <summary>
    /// Pushes the grid's rendered size into the view model. The null check covers size changes
    /// raised before a view model is attached.
    /// </summary>
    private void gridMain_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (ViewModel == null)
            return;

        ViewModel.GridWidth = gridMain.ActualWidth;
        ViewModel.GridHeight = gridMain.ActualHeight;
    }

    /// <summary>
    /// These status bar buttons each open a popup on the current document, and do nothing when
    /// there is no view model or no document.
    /// </summary>
    private void buttomMessageHistory_Click(object sender, RoutedEventArgs e)
    {
        ViewModel?.DocumentCurrent?.ShowMessageHistoryPopup(true);
    }

    private void buttomDocument_Click(object sender, RoutedEventArgs e)
    {
        ViewModel?.DocumentCurrent?.ShowDocumentSummaryPopup(true);
    }

    private void buttomSummaryText_Click(object sender, RoutedEventArgs e)
    {
        ViewModel?.DocumentCurrent?.ShowRangeSummaryTextPopup(true);
    }

    private void buttomSummaryNumbers_Click(object sender, RoutedEventArgs e)
    {
        ViewModel?.DocumentCurrent?.ShowRangeSummaryNumbersPopup(true);
    }

    /// <summary>
    ///     Manages this popup appearing at the center top, or if there isn't the space for that
    ///     it will appear beyond the center point
    /// </summary>
    /// <param name="popupSize"></param>
    /// <param name="targetSize"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    private CustomPopupPlacement[] GetPopupPlacementCommand(Size popupSize, Size targetSize, Point offset)
    {
        // Each time placement is computed, the command popup is sized to one third of the window
        // in both directions, for example 400 by 300 for a 1200 by 900 window.
        popupCommandExecute.Width  = this.ActualWidth / 3;
        popupCommandExecute.Height = this.ActualHeight / 3;

        // Centres the popup horizontally over the target, 10 pixels below its top. With a 900 wide
        // target and a 300 wide popup, x is 450 - 150 = 300.
        CustomPopupPlacement placement1 = new CustomPopupPlacement(new Point(targetSize.Width / 2 - popupSize.Width / 2, 10),
                                                                   PopupPrimaryAxis.Vertical);
        // The fallback keeps the same horizontal centring but places the popup fully above the
        // target with a 10 pixel gap.
        CustomPopupPlacement placement2 = new CustomPopupPlacement(new Point(targetSize.Width / 2 - popupSize.Width / 2, -popupSize.Height - 10),
                                                                   PopupPrimaryAxis.Vertical);
        // WPF tries these placements in array order, so the position below the target's top is
        // preferred.
        return new CustomPopupPlacement[] { placement1, placement2 };
    }

    /// <summary>
    /// Offers four corners around the target: right-aligned or left-aligned with a 10 pixel inset,
    /// each either below or above it.
    /// </summary>
    private CustomPopupPlacement[] GetPopupPlacementMessageHistory(Size popupSize, Size targetSize, Point offset)
    {
        CustomPopupPlacement placement1 = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width - 10, targetSize.Height + 10),
                                                                   PopupPrimaryAxis.Vertical);
        CustomPopupPlacement placement2 = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width - 10, -popupSize.Height - 10),
                                                                   PopupPrimaryAxis.Horizontal);
        CustomPopupPlacement placement3 = new CustomPopupPlacement(new Point(10, targetSize.Height + 10),
                                                                   PopupPrimaryAxis.Vertical);
        CustomPopupPlacement placement4 = new CustomPopupPlacement(new Point(10, -popupSize.Height - 10), PopupPrimaryAxis.Horizontal);
        // The order prefers a left-aligned popup above the target, then left below, then right
        // above, then right below.
        return new CustomPopupPlacement[] { placement4, placement3, placement2, placement1 };
    }

    private CustomPopupPlacement[] GetPopupPlacementDocumentSummary(Size popupSize, Size targetSize, Point offset)
    {
        // Finds where the document button sits within the status bar, so the popup can be centred
        // on that button rather than on the whole bar.
        var buttomDocumentPosition = buttomDocument.TransformToAncestor(this.statusBarMain)
                                                   .Transform(new Point(0, 0));

        // Centres the popup on the button: with the button at x 200 and 100 wide and a 300 wide
        // popup, x is 200 - (300 - 100) / 2 = 100.
        CustomPopupPlacement placement1 = new CustomPopupPlacement(
                                                                   new Point(
                                                                             buttomDocumentPosition.X - (popupSize.Width - buttomDocument.ActualWidth) / 2,
                                                                             targetSize.Height + 10), PopupPrimaryAxis.Vertical);
        CustomPopupPlacement placement2 = new CustomPopupPlacement(
                                                                   new Point(
                                                                             buttomDocumentPosition.X - (popupSize.Width - buttomDocument.ActualWidth) / 2,
                                                                             -popupSize.Height - 10), PopupPrimaryAxis.Horizontal);
        CustomPopupPlacement placement3 = new CustomPopupPlacement(new Point(10, targetSize.Height + 10),
                                                                   PopupPrimaryAxis.Vertical);
        CustomPopupPlacement placement4 = new CustomPopupPlacement(new Point(10, -popupSize.Height - 10), PopupPrimaryAxis.Horizontal);
        // Above the button, centred, is preferred. Then comes above at the left edge, then below
        // centred, then below at the left edge.
        return new CustomPopupPlacement[] { placement2, placement4, placement1, placement3 };
    }

    /// <summary>
    /// Uses the same right-aligned and left-aligned corner offsets as the message history popup,
    /// but prefers the positions above the target.
    /// </summary>
    private CustomPopupPlacement[] GetPopupPlacementRangeSummary(Size popupSize, Size targetSize, Point offset)
    {
        CustomPopupPlacement placement1 = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width - 10, targetSize.Height + 10),
                                                                   PopupPrimaryAxis.Vertical);
        CustomPopupPlacement placement2 = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width - 10, -popupSize.Height - 10),
                                                                   PopupPrimaryAxis.Horizontal);
        CustomPopupPlacement placement3 = new CustomPopupPlacement(new Point(10, targetSize.Height + 10),
                                                                   PopupPrimaryAxis.Vertical);
        CustomPopupPlacement placement4 = new CustomPopupPlacement(new Point(10, -popupSize.Height - 10), PopupPrimaryAxis.Horizontal);
        return new CustomPopupPlacement[] { placement2, placement4, placement1, placement3 };
    }

    #endregion

    #region Messages

    /// <summary>
    /// Rebuilds the cleaner section of cleanerMenu from the resource service's cleaner commands,
    /// keeping the fixed items before the last separator.
    /// </summary>
    private bool RefreshCommands_Handler(object sender, MsgRefreshCommands message)
    {
        var resourceService = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();

        var menu        = cleanerMenu;
        // Each returned entry is a command wrapping a cleaner; this window and the view model's
        // execute command are passed in to build them.
        var commands    = CleanerCommandMacros.UpdateCleanerCommands(resourceService.CleanerCommands, this, ViewModel?.CommandDataCleanerExecute);

        // Remove whatever follows the last separator
        for (var i = menu.Items.Count - 1; i >= 0; i--)
        {
            // Walking backwards removes items until a separator is met. With [A, Separator, X, Y],
            // Y and X are removed. With no separator at all, every item is removed.
            if (menu.Items[i] is Separator)
                break;
            else
                menu.Items.RemoveAt(i);
        }

        // When no cleaner commands exist, a single entry to configure them is offered instead, so
        // the section is never empty.
        if (commands.Count > 0)
        {
            foreach (var command in commands)
            {
                menu.Items.Add(new MenuItem
                               {
                                   Header      = new TextBlock { Text  = command.Command.DisplayName },
                                   Command     = command,
                                   Icon        = IconDrawingImage.FetchIcon("execute-small"),
                                   ToolTip     = new ToolTip { Content = "Execute Cleaner '" + command.Command.DisplayName + "'" }
                               });
            }
        }
        else
        {
            // CommandParameter true is passed with CommandsEdit, and the icon name adds "-small"
            // to the command's image resource.
            menu.Items.Add(new MenuItem
                           {
                               Header      = new TextBlock { Text        = "Configure Cleaner Commands" },
                               Command     = ApplicationExCommands.CommandsEdit,
                               CommandParameter = true,
                               Icon        = IconDrawingImage.FetchIcon(ApplicationExCommands.CommandsEdit.ImageResource + "-small"),
                               ToolTip     = new ToolTip { Content = ApplicationExCommands.CommandsEdit.HelpText }
                           });
        }

        // Always reports true, whether or not any cleaner commands were found.
        return true;
    }

    /// <summary>
    /// Handles only the Grid and Editor areas, moving focus into superPanel or subPanel; any other
    /// area returns false.
    /// </summary>
    private bool ActivateArea_Handler(object sender, MsgActivateArea message)
    {
        if (message.Area == ActivationArea.Grid)
        {
            // Focus is queued at Loaded priority, so work already queued at higher priority runs
            // before the panel searches its children for focus.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                FocusHelper.FindAndFocusChild(superPanel);
            }));
            return true;
        }
        if (message.Area == ActivationArea.Editor)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                FocusHelper.FindAndFocusChild(subPanel);
                }));
            return true;
        }
        return false;
    }



    #endregion

    #region Utility

    /// <summary>
    /// Focuses the view of the tab's selected page by finding the UserControl whose DataContext is
    /// the selected item.
    /// </summary>
    private void FocusTabControl(TabControl tabControl)
    {
        if (tabControl == null) return;

        var menuController = tabControl.SelectedItem;
        // Matching by DataContext finds the page view itself among the tab control's visual
        // descendants, and the first match is used.
        var page = tabControl.FindVisualChildren<UserControl>(child =>
        {
        var fe = child as FrameworkElement;
            return fe?.DataContext == menuController;
        }).FirstOrDefault();
        // When no matching view exists yet, for example before the content has been built, focus
        // is left unchanged.
        if (page != null)
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => { page.Focus(); }));
    }
    #endregion
}
