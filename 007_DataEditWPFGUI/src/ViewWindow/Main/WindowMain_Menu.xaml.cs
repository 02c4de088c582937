/*
 * Fills the main window's dynamic submenus each time one opens, and rebuilds the cleaner-command
 * menu on request. Each submenu-opened handler casts its sender to a MenuItem and passes it to a
 * matching populate method. Each populate method returns early when DataContext is not a
 * WindowMainBaseModel. The recent files and recent locations menus are cleared and rebuilt in full
 * from pinned entries in the user settings plus the view model's MRU lists. The copy, move-to and
 * add-rows menus pass the menu and an entry count to SharedMainMenu.TrimToLastSeparator, and add
 * one item per entry only when it returns true, while RefreshCommands_Handler replaces everything
 * after the cleaner menu's last separator.
 */
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Commands.Model;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Converters;
using DataEdit.WPFGUI.ViewWindow.Main.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Converters;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;
using DataEdit.WPFGUI.Contract;
using System.Windows;
using WelmeLio.Core.WPFGUI.Enhancements.MarkupExtensions;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Interaction logic for WindowMain_Menu.xaml
    /// </summary>
    public partial class WindowMain_Menu : UserControl
    {
        public WindowMain_Menu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null whenever DataContext is unset or of another type, which is why every populate
        /// method checks it first; it is re-read on each access, so it follows DataContext changes.
        /// </summary>
        public WindowMainBaseModel ViewModel => DataContext as WindowMainBaseModel;        // Nice easy access to view model


        #region // Populating Dynamic Menus
        //////////////////////////////////////
        /// <summary>
        /// Populate recent files menu
        /// </summary>
        private void RecentFiles_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            // A sender that is not a MenuItem becomes null here, and the recent files populate
            // method then does nothing.
            RecentFiles_PopulateMenu(sender as MenuItem);
        }

        /// <summary>
        /// Populate recent locations (folders) menu
        /// </summary>
        private void RecentLocations_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            RecentLocations_PopulateMenu(sender as MenuItem);
        }

        /// <summary>
        /// Populate Copy registered command menu - should be the focused TableView
        /// </summary>
        private void CopyOther_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            CopyOther_PopulateMenu(sender as MenuItem);
        }

        /// <summary>
        /// Populate Document Move to menu - should be the focused TableView
        /// </summary>
        private void MoveDocumentTo_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            MoveDocumentTo_PopulateMenu(sender as MenuItem);
        }

        /// <summary>
        /// Populate Rows Add to menu - should be the focused TableView
        /// </summary>
        private void AddToRows_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            AddToRows_PopulateMenu(sender as MenuItem);
        }

        /// <summary>
        /// Populate recent files menu
        /// </summary>
        protected void RecentFiles_PopulateMenu(MenuItem menuItem)
        {
            // what do we need?
            if (ViewModel == null)
                return;

            // how many?
            if (menuItem != null)
            {
                // lets populate entire menu
                var appFacilitiesService = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
                // A fresh collection is filled from settings on every opening, so pins changed
                // elsewhere show up the next time the submenu opens; nothing is kept between
                // openings.
                var collectionPinned = new MRUFileCollection();

                // wipe any previous items
                menuItem.Items.Clear();

                // recent pinned files - might have already been opened!
                General.FileListRead(appFacilitiesService.UserSettings, "PinnedListDocument", collectionPinned);
                // Pinned entries come first, each with a pin icon and no tooltip; they are not
                // checked against DocumentMRUFiles, so a file that is both pinned and recent is
                // listed twice.
                foreach (var entry in collectionPinned)
                {
                    menuItem.Items.Add(new MenuItem
                    {
                        Header = new TextBlock
                        {
                            Text = entry.DisplayName,
                        },
                        Command = DirectCommands.OpenRecentFile,
                        CommandParameter = entry.FileName,
                        Icon = IconDrawingImage.FetchIcon("pin-small"),
                    });
                }

                // add visual separator between the two lists
                if (collectionPinned.Count > 0 && ViewModel.DocumentMRUFiles.Count > 0)
                {
                    // The separator is added only when both lists have entries, so a menu holding
                    // only pinned or only recent items gets no stray divider.
                    menuItem.Items.Add(
                        new Separator()
                    );
                }

                // merge in our other files
                foreach (var entry in ViewModel.DocumentMRUFiles)
                {
                    // Create menu item
                    menuItem.Items.Add(
                        new MenuItem
                        {
                            Header = new TextBlock
                            {
                                Text = entry.DisplayName,
                            },
                            Command = DirectCommands.OpenRecentFile,
                            CommandParameter = entry.FileName,
                            Icon = IconDrawingImage.FetchIcon(FileNameToImageConverter.GetImageName(entry.DisplayName)),
                            ToolTip = new ToolTip
                            {
                                Content = "Open '" + entry.FileName + "'",
                            }
                        }
                    );
                }

                // If none, add dummy, none entry
                if (menuItem.Items.Count == 0)
                {
                    // Items can only be empty here when both lists were empty, since the separator
                    // needs both to be non-empty; the disabled "None" entry stops the submenu
                    // opening blank.
                    menuItem.Items.Add(
                        new MenuItem
                        {
                            Header = "None",
                            IsEnabled = false,
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Populate recent locations menu
        /// </summary>
        protected void RecentLocations_PopulateMenu(MenuItem menuItem)
        {
            // what is required?
            if (ViewModel == null)
                return;

            // how many?
            if (menuItem != null)
            {
                // lets populate entire menu
                var appFacilitiesService = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
                // Same scheme as the recent files menu, but it reads the "PinnedListLocation"
                // setting, issues OpenRecentLocation with entry.FileName as the folder path, and
                // gives unpinned entries a fixed folder icon instead of one derived from the name.
                var collectionPinned = new MRUFileCollection();

                // wipe any previous items
                menuItem.Items.Clear();

                // recent pinned locations
                General.FileListRead(appFacilitiesService.UserSettings, "PinnedListLocation", collectionPinned);
                foreach (var entry in collectionPinned)
                {
                    menuItem.Items.Add(new MenuItem
                    {
                        Header = new TextBlock
                        {
                            Text = entry.DisplayName,
                        },
                        Command = DirectCommands.OpenRecentLocation,
                        CommandParameter = entry.FileName,
                        Icon = IconDrawingImage.FetchIcon("pin-small"),
                    });
                }

                // add visual separator between the two lists
                if (collectionPinned.Count > 0 && ViewModel.DocumentMRULocations.Count > 0)
                {
                    // As with recent files, a divider appears only when both pinned and recent
                    // locations are present.
                    menuItem.Items.Add(
                        new Separator()
                    );
                }

                // merge in our other locations
                foreach (var entry in ViewModel.DocumentMRULocations)
                {
                    // Create menu item
                    menuItem.Items.Add(
                        new MenuItem
                        {
                            Header = new TextBlock
                            {
                                Text = entry.DisplayName,
                            },
                            Command = DirectCommands.OpenRecentLocation,
                            CommandParameter = entry.FileName,
                            Icon = IconDrawingImage.FetchIcon("folder-open-filled_2-small"),
                            ToolTip = new ToolTip
                            {
                                Content = "Open '" + entry.FileName + "'",
                            }
                        }
                    );
                }

                // If none, add dummy, none entry
                if (menuItem.Items.Count == 0)
                {
                    menuItem.Items.Add(
                        new MenuItem
                        {
                            Header = "None",
                            IsEnabled = false,
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Populate Copy registered command menu - should be the focused TableView
        /// </summary>
        protected void CopyOther_PopulateMenu(MenuItem menuItem)
        {
            // what is required?
            if (ViewModel == null)
                return;

            // how many extra?
            if (SharedMainMenu.TrimToLastSeparator(menuItem, ViewModel?.ClipboardViewProfiles?.Count))
            {
                // Reached only when TrimToLastSeparator returns true for this menu and the profile
                // count, which is null when ViewModel or ClipboardViewProfiles is missing. Each
                // item passes the whole profile object, not its name, as the CopyOther command
                // parameter.
                foreach (var entry in ViewModel.ClipboardViewProfiles)
                {
                    // Create menu item
                    menuItem.Items.Add(
                        new MenuItem
                        {
                            Header = new TextBlock
                            {
                                Text = entry.DisplayNameClipboard,
                            },
                            Command = DirectCommands.CopyOther,
                            CommandParameter = entry,
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Populate Document Move to menu - should be the focused TableView
        /// </summary>
        protected void MoveDocumentTo_PopulateMenu(MenuItem menuItem)
        {
            // what is required?
            if (ViewModel == null)
                return;

            // how many extra?
            if (SharedMainMenu.TrimToLastSeparator(menuItem, ViewModel?.FilterWindows?.Count))
            {
                // Each filter window becomes a target: its InstanceTitle is the label and the
                // window object itself is the DocumentMoveTo parameter.
                foreach (var entry in ViewModel.FilterWindows)
                {
                    // Create menu item
                    menuItem.Items.Add(
                        new MenuItem
                        {
                            Header = new TextBlock
                            {
                                Text = entry.InstanceTitle,
                            },
                            Command = DirectCommands.DocumentMoveTo,
                            CommandParameter = entry,
                            Icon = IconDrawingImage.FetchIcon("window-spreadsheet-small"),
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Populate Rows Add to menu - should be the focused TableView
        /// </summary>
        protected void AddToRows_PopulateMenu(MenuItem menuItem)
        {
            // what is required?
            if (ViewModel == null)
                return;

            // how many extra?
            if (SharedMainMenu.TrimToLastSeparator(menuItem, ViewModel?.DocumentCurrent?.ConstructViews?.Count))
            {
                // The entries are the construct views of whichever document is current when the
                // submenu opens; each one is handed whole to RowsAddConstruct, and its icon
                // follows the view's ViewType.
                foreach (var entry in ViewModel.DocumentCurrent.ConstructViews)
                {
                    // Create menu item
                    menuItem.Items.Add(
                        new MenuItem
                        {
                            Header = new TextBlock
                            {
                                Text = entry.DocumentView.DisplayName,
                            },
                            Command = RowViewCommands.RowsAddConstruct,
                            CommandParameter = entry,
                            Icon = IconDrawingImage.FetchIcon(DataViewTypeToIconConverter.TypeToImageName(entry.DocumentView.ViewType)),
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Rebuild command menu
        /// </summary>
        protected internal bool RefreshCommands_Handler(Window windowHost, MsgRefreshCommands message)
        {
            // Local data
            var commandService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            // Collect visible commands
            var visibleCommandNames = CleanerCommandMacros.UpdateCleanerCommands(commandService.CleanerCommands, windowHost, ViewModel?.CommandDataCleanerExecute);

            // Clear the menu items after the last separator
            var parentMenu = this.cleanerMenu;
            // Walks backwards from the last item and stops at the first Separator it meets, so
            // everything after the last separator is removed while the separator and the items
            // before it stay. For example [Edit, Separator, CleanA, CleanB] becomes [Edit,
            // Separator]; with no separator at all, every item is removed.
            for (var index = parentMenu.Items.Count - 1; index >= 0; index--)
            {
                if (parentMenu.Items[index] is Separator)
                    break;
                parentMenu.Items.RemoveAt(index);
            }

            // Populate the menu, or do something to make it a bit more obvious how to configure a cleaner command
            if (visibleCommandNames.Count > 0)
            {
                // visibleCommandNames comes from UpdateCleanerCommands, given the service's
                // cleaner commands, the host window and the view model's CommandDataCleanerExecute
                // (null when there is no view model). Each entry is itself the item's Command,
                // while entry.Command supplies the display name used in the label and tooltip.
                foreach (var entry in visibleCommandNames)
                { 
                    // Create menu items
                    parentMenu.Items.Add( 
                        new MenuItem
                        {
                            Header = new TextBlock
                            {
                                Text = entry.Command.DisplayName,
                            },
                            Command = entry,
                            Icon = IconDrawingImage.FetchIcon("execute-small"),
                            ToolTip = new ToolTip
                            {
                                Content = "Execute Cleaner '" + entry.Command.DisplayName + "'",
                            }
                        }
                    );
                }
            }
            else
            {
                // With no visible cleaner commands, a single item opens the command editor
                // instead, with true as its parameter; its icon name is the command's
                // ImageResource with "-small" appended.
                parentMenu.Items.Add(
                    new MenuItem
                    {
                        Header = new TextBlock
                        {
                            Text = "Configure Cleaner Commands",
                        },
                        Command = ApplicationExCommands.CommandsEdit,
                        CommandParameter = true,
                        Icon = IconDrawingImage.FetchIcon(ApplicationExCommands.CommandsEdit.ImageResource + "-small"),
                        ToolTip = new ToolTip
                        {
                            Content = ApplicationExCommands.CommandsEdit.HelpText,
                        }
                    }
                );
            }
            // Returns true on every path, so the result never signals failure.
            return (true);
        }
        #endregion
    }
}
