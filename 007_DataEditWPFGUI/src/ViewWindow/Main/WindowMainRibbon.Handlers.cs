/*
 * Handles the main ribbon window's events and messages: window lifetime, the tab strip, status-bar
 * popups, the recent-file and recent-location menus, the cleaner menu and the quick access
 * toolbar. Lifetime runs in order: DataContextChanged restores the saved window position from
 * ViewModel.ViewSettings, Loaded rebuilds the quick access toolbar from the "QuickAccess" setting,
 * Closing asks the view model to confirm, and Closed writes the position and the toolbar back,
 * then detaches handlers. Tab reordering by drag and drop shares the _draggingTab flag across the
 * mouse-move, query-continue and drop handlers. The popup placement methods are WPF custom
 * placement callbacks, and the two message handlers rebuild the cleaner menu and move keyboard
 * focus.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Navigation;
using System.Windows.Threading;
using DataApp.Shared.WPFGUI.Command.Converter;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Commands.Model;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using DataEdit.WPFGUI.ViewWindow.Main.Converters;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using Fluent;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.Common;
using WelmeLio.Core.WPFGUI.Controls;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.MarkupExtensions;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;
using UIElementExtensions = WelmeLio.Core.WPFGUI.Extensions.UIElementExtensions;

#pragma warning disable 1591

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    public partial class WindowMainRibbon : RibbonWindow, IBannerWindow
    {
        /// <summary>
        /// Exit closes every window through the window manager service when one is registered;
        /// without it, only this window is closed.
        /// </summary>
        private void ActionExit(object sender, ExecutedRoutedEventArgs e)
        {
            IDataEditWindowManagerService manager =
                ZoneApplication.Current.Services.Locate<IDataEditWindowManagerService>();
            if (manager != null)
            {
                manager.CloseAllWindows();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Rebuilds the quick access toolbar from a '|'-separated list of command names, for
        /// example "A|B" yields two buttons when both names resolve. An empty setting splits into a
        /// single empty name, which QuickAccess_Resolve rejects, so no button is added. Any
        /// exception is swallowed, so bad settings leave the toolbar partly built or empty rather
        /// than stopping the window from loading.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string[] commandNames = ViewModel.ViewSettings.GetValue<string>("QuickAccess", string.Empty).Split('|');
                IEnumerable<RoutedUICommand> commands =
                    from commandName in commandNames select QuickAccess_Resolve(commandName) into cmd
                    where cmd != null
                    select cmd;

                foreach (RoutedUICommand command in commands)
                {
                    QuickAccess_ButtonAdd(command);
                }
            }
            catch
            {
            }
        }

        private void WindowMain_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key only when WPF reports it as a system key (Key is
            // Key.System, as with Alt held), so a plain Escape press does not reach this branch.
            if (e.SystemKey == Key.Escape)
            {
                // The current document is the sender, and the message is built through a factory
                // delegate, so it is created only when the mediator dispatches it;
                // ActivateArea_Handler handles Panel and Detail but returns false for Toolbar.
                ZoneApplication.Current.Mediator.SendAll(ViewModel?.DocumentCurrent,
                    () => new MsgActivateArea(ActivationArea.Toolbar));
            }
        }

        private void WindowMain_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Ctrl plus double-click anywhere in the window resizes it to 1000 by 800 and resets
            // the panel widths in the view model.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                WindowHelper.SetToDemoSize(this, 1000, 800);
                ViewModel?.ResetPanelWidths();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Returning false from ConfirmClose cancels the close; Closed then never fires, so
            // settings are saved only once the close is confirmed.
            e.Cancel = !ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Saves the position first, while the window's size and location can still be read.
            WindowPosition position =
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            position.WindowToSettings(this);

            // Removing the command bindings and detaching these handlers drops the window's
            // references to itself through its own events once it is closed.
            CommandBindings.Clear();

            Loaded -= Window_Loaded;
            PreviewMouseDoubleClick -= WindowMain_PreviewMouseDoubleClick;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;

            if (ribbon.QuickAccessToolBar != null)
            {
                // Stores only the names that QuickAccess_Include accepts, so items without a
                // routed UI command and the Save, Undo and Redo commands never reach the setting
                // that Window_Loaded reads back.
                string value = string.Join("|",
                    ribbon.QuickAccessToolBar.Items.Select(QuickAccess_CommandName).Where(QuickAccess_Include));
                ViewModel.ViewSettings["QuickAccess"] = value;
            }
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs whenever the view model is swapped and reapplies the position stored under
            // "Position" in its settings, passing 1600 and 1000 as sizes to SettingsToWindow.
            WindowPosition position =
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            position.SettingsToWindow(this, 1600, 1000);
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the local path of the link's URI to the open-location command, then closes
            // the application menu so the backstage does not stay open over the opened location.
            ViewModel.CommandOpenLocation.Execute(e.Uri.LocalPath);
            applicationMenu.IsDropDownOpen = false;
        }

        /// <summary>
        /// The submenu is rebuilt on every open, so pinned entries read from user settings and the
        /// view model's recent list are always current. Pinned entries come first with a pin icon,
        /// then a separator only when both lists are non-empty, then recent files with an icon
        /// chosen from the display name. With two pinned entries and no recent files the menu holds
        /// two items and no separator.
        /// </summary>
        private void RecentFiles_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (sender is Fluent.MenuItem menu)
            {
                IAppFacilitiesService appFacilities = ZoneApplication.Current.Services.Locate<IAppFacilitiesService>();

                MRUFileCollection pinned = new MRUFileCollection();

                menu.Items.Clear();

                General.FileListRead(appFacilities.UserSettings, "PinnedListDocument", pinned);

                foreach (MRUEntry entry in pinned)
                {
                    menu.Items.Add(new Fluent.MenuItem
                    {
                        Header = new TextBlock { Text = entry.DisplayName },
                        Command = DirectCommands.OpenRecentFile,
                        CommandParameter = entry.FileName,
                        Icon = IconDrawingImage.FetchIcon("pin-small"),
                        ToolTip = new ToolTip { Content = "Open '" + entry.FileName + "'" }
                    });
                }

                if (pinned.Count > 0 && ViewModel.DocumentMRUFiles.Count > 0)
                {
                    menu.Items.Add(new System.Windows.Controls.Separator());
                }

                foreach (MRUEntry entry in ViewModel.DocumentMRUFiles)
                {
                    menu.Items.Add(new Fluent.MenuItem
                    {
                        Header = new TextBlock { Text = entry.DisplayName },
                        Command = DirectCommands.OpenRecentFile,
                        CommandParameter = entry.FileName,
                        Icon = IconDrawingImage.FetchIcon(FileNameToImageConverter.GetImageName(entry.DisplayName)),
                        ToolTip = new ToolTip { Content = "Open '" + entry.FileName + "'" }
                    });
                }

                // With nothing pinned and nothing recent, a disabled "None" item is added so the
                // submenu is never empty.
                if (menu.Items.Count == 0)
                {
                    menu.Items.Add(new Fluent.MenuItem { Header = "None", IsEnabled = false });
                }
            }
        }

        /// <summary>
        /// Same layout as the recent-files submenu, but reads the pinned locations setting, uses
        /// the view model's recent locations and sends OpenRecentLocation with a folder icon.
        /// </summary>
        private void RecentLocations_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (sender is Fluent.MenuItem menu)
            {
                IAppFacilitiesService appFacilities = ZoneApplication.Current.Services.Locate<IAppFacilitiesService>();

                MRUFileCollection pinned = new MRUFileCollection();

                menu.Items.Clear();

                General.FileListRead(appFacilities.UserSettings, "PinnedListLocation", pinned);

                foreach (MRUEntry entry in pinned)
                {
                    menu.Items.Add(new Fluent.MenuItem
                    {
                        Header = new TextBlock { Text = entry.DisplayName },
                        Command = DirectCommands.OpenRecentLocation,
                        CommandParameter = entry.FileName,
                        Icon = IconDrawingImage.FetchIcon("pin-small"),
                        ToolTip = new ToolTip { Content = "Open '" + entry.FileName + "'" }
                    });
                }

                if (pinned.Count > 0 && ViewModel.DocumentMRULocations.Count > 0)
                {
                    menu.Items.Add(new System.Windows.Controls.Separator());
                }

                foreach (MRUEntry entry in ViewModel.DocumentMRULocations)
                {
                    menu.Items.Add(new Fluent.MenuItem
                    {
                        Header = new TextBlock { Text = entry.DisplayName },
                        Command = DirectCommands.OpenRecentLocation,
                        CommandParameter = entry.FileName,
                        Icon = IconDrawingImage.FetchIcon("folder-open-filled_2-small"),
                        ToolTip = new ToolTip { Content = "Open '" + entry.FileName + "'" }
                    });
                }

                if (menu.Items.Count == 0)
                {
                    menu.Items.Add(new Fluent.MenuItem { Header = "None", IsEnabled = false });
                }
            }
        }

        private void TabControl_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Works from any element inside a tab header by walking up the visual tree to the
            // owning TabItem; clicks outside a tab do nothing.
            TabItem tabItem = (sender as FrameworkElement).FindVisualParent<TabItem>();
            if (tabItem != null)
            {
                // A middle click closes the page behind the tab, with the tab itself as the
                // command target; any other button selects the tab.
                if (e.ChangedButton == MouseButton.Middle)
                {
                    if (tabItem.DataContext is IPage model)
                    {
                        DocumentCommands.DocumentClose.Execute(model, tabItem);
                    }
                }
                else
                {
                    tabItem.IsSelected = true;
                }
            }
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Moves focus into the newly selected page's control so keyboard input goes to the
            // page rather than the tab strip.
            FocusTabControl(sender as TabControl);
        }

        private void TabControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void tabcontrol_Drop(object sender, DragEventArgs e)
        {
            int oldIndex = -1;
            int newIndex = -1;

            // The drag payload is the TabItem itself, as set by DoDragDrop in tabitem_MouseMove;
            // anything else leaves oldIndex at -1 and no move happens.
            TabItem tabSource = (e.Data.GetData(typeof(TabItem)) as TabItem);

            if (tabSource != null)
            {
                if (tabSource?.DataContext is IPage sourceModel)
                {
                    oldIndex = ViewModel.Pages.IndexOf(sourceModel);
                }
            }

            if (oldIndex > -1 && newIndex == -1)
            {
                // The drop target tab is found by walking up from the element under the pointer,
                // and its page gives the destination index.
                TabItem tabTarget = (e.OriginalSource as DependencyObject).FindVisualParent<TabItem>();
                if (tabTarget != null)
                {
                    if (tabTarget?.DataContext is IPage targetModel)
                    {
                        newIndex = ViewModel.Pages.IndexOf(targetModel);
                    }
                }
            }

            // A drop inside the tab control but not on a tab moves the page to the end. With four
            // pages, dragging page 0 onto empty space in the strip gives newIndex 3.
            if (oldIndex > -1 && newIndex == -1 && ((e.OriginalSource as DependencyObject).FindVisualParent<TabControl>() != null))
            {
                newIndex = ViewModel.Pages.Count - 1;
            }

            if ((oldIndex > -1 && newIndex > -1) && (oldIndex != newIndex))
            {
                // MovePage returns the index the page ended up at, and selecting it keeps the
                // dragged page active after the move.
                newIndex = ViewModel.Pages.MovePage(oldIndex, newIndex);
                ViewModel.PageIndex = newIndex;
            }

            // Clears the drag flag whether or not a move took place, so the next mouse move can
            // start a new drag.
            _draggingTab = false;
        }


        private void tabcontrol_DragEnter(object sender, DragEventArgs e)
        {
            // Allow drop?
            if (e.Data.GetDataPresent(typeof(TabItem)))
            {
                // Only tab drags get the Move effect; other data keeps the effect WPF supplied.
                e.Effects = DragDropEffects.Move;
            }
        }

        private void tabitem_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Once the left button is up, the drag is cancelled, the flag is cleared and the
            // capture taken in tabitem_MouseMove is released.
            if (Mouse.LeftButton == MouseButtonState.Released)
            {
                e.Action = DragAction.Cancel;
                _draggingTab = false;
                tabMain.ReleaseMouseCapture();
            }
        }

        private void tabitem_MouseMove(object sender, MouseEventArgs e)
        {
            // The flag stops a second DoDragDrop from starting while one is already under way.
            if (_draggingTab)
            {
                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                TabItem tabItem = sender as TabItem;
                try
                {
                    _draggingTab = true;
                    tabMain.CaptureMouse();
                    // DoDragDrop blocks until the drag ends, and the tab is both drag source and
                    // payload; the flag is normally cleared by the drop or cancel handlers rather
                    // than here.
                    DragDrop.DoDragDrop(tabItem, tabItem, DragDropEffects.Move);
                }
                catch (Exception)
                {
                    // On failure, undoes the flag and the capture so the tab strip is not left in
                    // a dragging state.
                    _draggingTab = false;
                    tabMain.ReleaseMouseCapture();
                }
            }
        }

        private void gridMain_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes can arrive before a view model is attached; they are skipped until one
            // exists.
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.GridWidth = gridMain.ActualWidth;
            ViewModel.GridHeight = gridMain.ActualHeight;
        }

        private void buttomMessageHistory_Click(object sender, RoutedEventArgs e)
        {
            // These status-bar buttons do nothing when there is no view model or no current
            // document.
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
        /// A custom popup placement callback: WPF tries the returned placements in array order and
        /// uses the first that fits on screen, with each point measured from the target's top-left
        /// corner.
        /// </summary>
        private CustomPopupPlacement[] GetPopupPlacementCommand(Size popupSize, Size targetSize, Point offset)
        {
            // Sizes the command popup to a third of the window in each direction every time
            // placement is computed, so it follows window resizes.
            popupCommandExecute.Width = ActualWidth / 3;
            popupCommandExecute.Height = ActualHeight / 3;

            // Centers the popup horizontally on the target, 10 below its top edge, with a spot
            // above the target as fallback. For a 900-wide target and a 300-wide popup, X is (900
            // - 300) / 2 = 300.
            CustomPopupPlacement placement1 = new CustomPopupPlacement(
                new Point((targetSize.Width - popupSize.Width) / 2, 10),
                PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement2 = new CustomPopupPlacement(
                new Point((targetSize.Width - popupSize.Width) / 2, -popupSize.Height - 10),
                PopupPrimaryAxis.Vertical);
            return new CustomPopupPlacement[]
            {
                placement1,
                placement2
            };
        }

        private CustomPopupPlacement[] GetPopupPlacementMessageHistory(Size popupSize, Size targetSize, Point offset)
        {
            // Right-aligned positions keep a 10 margin from the target's right edge: a 900-wide
            // target and a 300-wide popup give X = 590. Left-aligned positions use X = 10, and Y
            // is 10 below the target or the popup's height plus 10 above it.
            CustomPopupPlacement placement1 = new CustomPopupPlacement(
                new Point((targetSize.Width - popupSize.Width - 10), (targetSize.Height + 10)),
                PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement2 = new CustomPopupPlacement(
                new Point((targetSize.Width - popupSize.Width - 10), (-popupSize.Height - 10)),
                PopupPrimaryAxis.Horizontal);

            CustomPopupPlacement placement3 = new CustomPopupPlacement(new Point(10, (targetSize.Height + 10)),
                PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement4 = new CustomPopupPlacement(new Point(10, (-popupSize.Height - 10)),
                PopupPrimaryAxis.Horizontal);

            // Order of preference: left above, left below, right above, right below.
            return new CustomPopupPlacement[]
            {
                placement4,
                placement3,
                placement2,
                placement1
            };
        }

        private CustomPopupPlacement[] GetPopupPlacementDocumentSummary(Size popupSize, Size targetSize, Point offset)
        {
            // The document button's position inside statusBarMain, used to center the popup over
            // that button rather than over the whole target.
            Point offset2 = buttomDocument.TransformToAncestor(statusBarMain).Transform(new Point(0, 0));

            // Centers the popup on the button: with the button at X 500 and 100 wide and a popup
            // 300 wide, X = 500 - (300 - 100) / 2 = 400.
            CustomPopupPlacement placement1 =
                new CustomPopupPlacement(
                    new Point(offset2.X - (popupSize.Width - buttomDocument.ActualWidth) / 2, targetSize.Height + 10),
                    PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement2 =
                new CustomPopupPlacement(
                    new Point(offset2.X - (popupSize.Width - buttomDocument.ActualWidth) / 2, -popupSize.Height - 10),
                    PopupPrimaryAxis.Horizontal);

            CustomPopupPlacement placement3 = new CustomPopupPlacement(new Point(10, (targetSize.Height + 10)),
                PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement4 = new CustomPopupPlacement(new Point(10, (-popupSize.Height - 10)),
                PopupPrimaryAxis.Horizontal);

            // Prefers centered above the button, then left-aligned above, then the two positions
            // below.
            return new CustomPopupPlacement[]
            {
                placement2,
                placement4,
                placement1,
                placement3
            };
        }

        private CustomPopupPlacement[] GetPopupPlacementRangeSummary(Size popupSize, Size targetSize, Point offset)
        {
            // Same offsets as the message history popup, but the order is right above, left above,
            // right below, left below.
            CustomPopupPlacement placement1 = new CustomPopupPlacement(
                new Point((targetSize.Width - popupSize.Width - 10), (targetSize.Height + 10)),
                PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement2 = new CustomPopupPlacement(
                new Point((targetSize.Width - popupSize.Width - 10), (-popupSize.Height - 10)),
                PopupPrimaryAxis.Horizontal);

            CustomPopupPlacement placement3 = new CustomPopupPlacement(new Point(10, (targetSize.Height + 10)),
                PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement4 = new CustomPopupPlacement(new Point(10, (-popupSize.Height - 10)),
                PopupPrimaryAxis.Horizontal);

            return new CustomPopupPlacement[]
            {
                placement2,
                placement4,
                placement1,
                placement3
            };
        }

        private bool RefreshCommands_Handler(object sender, MsgRefreshCommands message)
        {
            // Refreshes the cleaner commands through the macro helper, wiring each to the view
            // model's execute command when a view model exists.
            IDataEditResourceService res = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();

            List<CleanerRoutedCommand> cmds =
                CleanerCommandMacros.UpdateCleanerCommands(res.CleanerCommands, this, ViewModel?.CommandDataCleanerExecute);

            // Remove AutoAdd commands
            for (int n = (cleanerMenu.Items.Count - 1); n >= 0; n--)
            {
                if (cleanerMenu.Items[n] is System.Windows.Controls.Separator)
                {
                    break;
                }

                cleanerMenu.Items.RemoveAt(n);
            }

            // Add commands
            if (cmds.Count > 0)
            {
                foreach (CleanerRoutedCommand cmd in cmds)
                {
                    Fluent.MenuItem menu = new Fluent.MenuItem
                    {
                        Header = new TextBlock { Text = cmd.Command.DisplayName },
                        Command = cmd,
                        Icon = IconDrawingImage.FetchIcon("execute-small"),
                        ToolTip = new ToolTip { Content = "Execute Cleaner '" + cmd.Command.DisplayName + "'" }
                    };
                    cleanerMenu.Items.Add(menu);
                }
            }
            else
            {
                Fluent.MenuItem menu = new Fluent.MenuItem
                {
                    Header = new TextBlock { Text = "Configure Cleaner Commands" },
                    Command = ApplicationExCommands.CommandsEdit,
                    CommandParameter = true,
                    Icon = IconDrawingImage.FetchIcon(ApplicationExCommands.CommandsEdit.ImageResource + "-small"),
                    ToolTip = new ToolTip { Content = ApplicationExCommands.CommandsEdit.HelpText }
                };
                cleanerMenu.Items.Add(menu);
            }

            // Always reports the message as handled.
            return true;
        }

        private bool ActivateArea_Handler(object sender, MsgActivateArea message)
        {
            if (message.Area == ActivationArea.Panel)
            {
                // Focus is deferred to Loaded priority so it runs after pending layout, when the
                // panel's children can take focus.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    FocusHelper.FindAndFocusChild(superPanel);
                    return;
                }));
                return true;
            }
            else if (message.Area == ActivationArea.Detail)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    FocusHelper.FindAndFocusChild(subPanel);
                    return;
                }));
                return true;
            }

            // Any area other than Panel or Detail, such as Toolbar, is left unhandled here.
            return false;
        }

        private void FocusTabControl(TabControl tabControl)
        {
            if (tabControl == null)
            {
                return;
            }

            // Finds the page control by comparing each UserControl's DataContext with the selected
            // item by reference, and focuses the first match.
            object model = tabControl.SelectedItem;
            UserControl pageControl =
                tabControl.FindVisualChildren<UserControl>(child =>
                        (child as FrameworkElement)?.DataContext == model)
                    .FirstOrDefault();

            if (pageControl != null)
            {
                // Deferred to Loaded priority because a newly selected page may not be in the
                // visual tree until layout has run.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => { pageControl.Focus(); }));
            }
        }

        private void QuickAccess_ButtonAdd(RoutedUICommand command)
        {
            // The menu item is checked and targets the button, which is what puts the button on
            // the ribbon's quick access toolbar.
            QuickAccessMenuItem menu = new QuickAccessMenuItem();
            Fluent.Button button = new Fluent.Button
            {
                Command = command,
                Header = command.Text,
                Icon = CommandToImageSmallConverter.FetchIcon(command)
            };

            menu.IsChecked = true;
            menu.Target = button;

            ribbon.QuickAccessItems.Add(menu);
        }

        private string QuickAccess_CommandName(UIElement menuItem)
        {
            // Only buttons bound to a routed UI command have a name to store; anything else yields
            // null, which QuickAccess_Include then drops.
            if (menuItem is ButtonBase { Command: RoutedUICommand command })
            {
                return command.Name;
            }

            return null;
        }

        private bool QuickAccess_Include(string name)
        {
            // Empty or null names come from blank setting entries or from non-command items and
            // are never included.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Save, Undo and Redo are excluded on both save and load, so they are never restored
            // from the setting even if stored there.
            if ((name == DocumentCommands.DocumentSave.Name) || (name == ApplicationCommands.Undo.Name) ||
                (name == ApplicationCommands.Redo.Name))
            {
                return false;
            }

            return true;
        }

        private RoutedUICommand QuickAccess_Resolve(string name)
        {
            // Applies the same exclusion before lookup; names that fail it yield null, which
            // Window_Loaded filters out.
            if (!QuickAccess_Include(name))
            {
                return null;
            }

            return CommandMacros.FindCommand(name);
        }
    }
}
