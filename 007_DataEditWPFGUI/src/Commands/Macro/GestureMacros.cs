using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;

using DataApp.Shared.Engine.Constant;
using DataApp.Shared.WPFGUI.Helper;

using System.IO;

using System.Windows.Input;

namespace DataEdit.WPFGUI.Commands.Macro
{
    /// <summary>
    /// Simply methods for manipulating the command gesture data.
    /// </summary>
    public static class GestureMacros
    {
        // Operations.

        private static bool _gesturesLoaded;
        /// <summary>Loads the command gesture data and then applies it to the commands.<para/>
        /// If the gesture data cannot be loaded or cannot be applied to the commands then defaults will be set instead.</summary>
        public static void LoadGestures(this IAppEnvironmentService appEnvironment)
        {
            // Only need to load gesture data once.
            if (_gesturesLoaded)
                return;

            // Attempt restoring from the previous session.
            var gestureItems = default(GestureItemSet);
            // The path is resolved before the try, so a failure here is not swallowed and reaches
            // the caller.
            var gestureFileName = DataApp.Shared.Engine.Constant.FilePath.Gestures_GetPath(appEnvironment);
            try
            {
                if (File.Exists(gestureFileName))
                    gestureItems = GestureItemSet.FromFile(gestureFileName);
            }
            catch { }

            // Apply operation within a single transaction.
            var changes = GestureItemSet.ToCommands(gestureItems, CommandMacros.CommandList);
            // A zero count is read as a failed load: no file, an unreadable file, or data that
            // matched no command all lead to the defaults below.
            if (changes == 0)
            {
                // Restore with defaults.
                gestureItems = GestureMacros.CreateDefault();
                // The defaults are applied to the commands before the file write, so a failed
                // write still leaves working shortcuts for this session.
                GestureItemSet.ToCommands(gestureItems, CommandMacros.CommandList);

                // Keep default gesture data file.
                try { GestureItemSet.ToFile(gestureItems, gestureFileName, false); }
                catch { }
            }

            // Mark as done (one time operation only).
            _gesturesLoaded = true;
        }
        /// <summary>
        /// Imports a gesture file per the merge mode, saves the result as the session file, and
        /// applies it; when nothing is applied it falls back to LoadGestures.
        /// </summary>
        public static void LoadGesturesMerge(this IAppEnvironmentService appEnvironment, string updateFileName, ImportMergeMode mergeMode)
        {
            // Load both to merge.
            var gestureFileName = DataApp.Shared.Engine.Constant.FilePath.Gestures_GetPath(appEnvironment);
            // Both sets start null so that a missing file or a failed read leaves nothing to apply
            // and the fallback is reached.
            var gestureItemsBase = default(GestureItemSet);
            var gestureItemsUpdate = default(GestureItemSet);
            // Any failure in reading, merging or saving is swallowed; whatever base set was built
            // before the failure is still applied below.
            try
            {
                #region Merge Load Gestures.

                // Update items, but then maybe just return it later if it was the user selected mode for import.
                // It is a fail-safe if there is nothing to actually import from the file such at (nothing + ext = nothing).
                if (File.Exists(updateFileName))
                    gestureItemsUpdate = GestureItemSet.FromFile(updateFileName);

                // Merge operation.
                switch (mergeMode)
                {
                    //- Just trust the update as the base settings.
                    case ImportMergeMode.TrustFile:
                        // In TrustFile mode the imported set replaces the session file as is;
                        // clearing the update keeps the merge step below from running.
                        gestureItemsBase = gestureItemsUpdate;
                        gestureItemsUpdate = null;
                        break;
                    //- Use the last session as the base to merge into.
                    case ImportMergeMode.Merge:
                        // If there is no session file in Merge mode, the base stays null and
                        // nothing is written, so the imported data is not applied on its own.
                        if (File.Exists(gestureFileName))
                            gestureItemsBase = GestureItemSet.FromFile(gestureFileName);
                        // Any other mode leaves the base null, so nothing is saved or applied and
                        // LoadGestures runs instead.
                        break;
                }

                // Base needs to be processed for merge update process.
                if (gestureItemsBase != null && gestureItemsUpdate != null && mergeMode == ImportMergeMode.Merge)
                    gestureItemsBase.UpdateFrom(gestureItemsUpdate, true);

                // Keep an up-to-date configuration file for next session load.
                if (gestureItemsBase != null)
                    GestureItemSet.ToFile(gestureItemsBase, gestureFileName, false);

                #endregion
            }
            catch { }

            // Apply operation within a single transaction.
            var changes = GestureItemSet.ToCommands(gestureItemsBase, CommandMacros.CommandList);
            // LoadGestures returns at once if it has already run in this process, so after a
            // failed import the commands keep what they had.
            if (changes == 0)
            {
                // If the gesture ChangLog files was corrupted or needs to be updated for this version,
                // then just fall back to a reset (clean) default.
                LoadGestures(appEnvironment);
            }
        }

        // Defaults.

        public static GestureItemSet CreateDefault() => new GestureItemSet(LocalCommandHelper.IsValid).SetDefault();
        /// <summary>
        /// Clears the set first, so the result holds only the shortcuts listed here and never
        /// earlier user entries.
        /// </summary>
        public static GestureItemSet SetDefault(this GestureItemSet gestureItemSet)
        {

            // Clear older manual gesture configurations.
            gestureItemSet.Clear();

            // Application Commands - built-in WPF.
            gestureItemSet.SetGesture(ApplicationCommands.Cut, Key.X, ModifierKeys.Control);    // Restored by ApplicationExCommands.Cut.
            // Ctrl+C is bound here and Ctrl+Shift+C goes to CopyHTML below, so the same key is
            // told apart only by its modifiers.
            gestureItemSet.SetGesture(ApplicationCommands.Copy, Key.C, ModifierKeys.Control);
            // Ctrl+V pastes, while Ctrl+Shift+V opens a new document from the clipboard.
            gestureItemSet.SetGesture(ApplicationCommands.Paste, Key.V, ModifierKeys.Control);
            gestureItemSet.SetGesture(ApplicationCommands.Delete, Key.Delete);                  // Restored by ApplicationExCommands.Delete.
            gestureItemSet.SetGesture(ApplicationCommands.Undo, Key.Z, ModifierKeys.Control);
            gestureItemSet.SetGesture(ApplicationCommands.Redo, Key.Y, ModifierKeys.Control);

            // Application Commands - custom.
            gestureItemSet.SetGesture(WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.Exit, Key.F4, ModifierKeys.Alt);

            // Shared Extend Commands.
            gestureItemSet.SetGesture(ApplicationExCommands.LocationOpen, Key.O, ModifierKeys.Alt | ModifierKeys.Control);
            // Ctrl+Alt+O and Ctrl+Alt+W sit beside the plain Ctrl+O and Ctrl+W document commands.
            gestureItemSet.SetGesture(ApplicationExCommands.LocationClose, Key.W, ModifierKeys.Alt | ModifierKeys.Control);

            // - Document.
            gestureItemSet.SetGesture(DocumentCommands.DocumentNew, Key.N, ModifierKeys.Control);
            gestureItemSet.SetGesture(DocumentCommands.DocumentNewClipboard, Key.V, ModifierKeys.Control | ModifierKeys.Shift);
            gestureItemSet.SetGesture(DocumentCommands.DocumentOpen, Key.O, ModifierKeys.Control);
            gestureItemSet.SetGesture(DocumentCommands.DocumentClose, Key.W, ModifierKeys.Control);
            gestureItemSet.SetGesture(DocumentCommands.DocumentSave, Key.S, ModifierKeys.Control);
            // Ctrl+S, Ctrl+Alt+S and Ctrl+Shift+S map to Save, Save As and Save All.
            gestureItemSet.SetGesture(DocumentCommands.DocumentSaveAs, Key.S, ModifierKeys.Alt | ModifierKeys.Control);
            gestureItemSet.SetGesture(DocumentCommands.DocumentsSaveAll, Key.S, ModifierKeys.Control | ModifierKeys.Shift);
            gestureItemSet.SetGesture(DocumentCommands.DocumentReload, Key.R, ModifierKeys.Control);

            // - Cell.
            gestureItemSet.SetGesture(CellCommands.CellsEditAppend, Key.F2);
            // Backspace clears cells, while Delete keeps the Delete command.
            gestureItemSet.SetGesture(CellCommands.CellsClear, Key.Back);
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateFromAbove, Key.Up, ModifierKeys.Alt | ModifierKeys.Control);
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateFromBelow, Key.Down, ModifierKeys.Alt | ModifierKeys.Control);
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateFromLeft, Key.Left, ModifierKeys.Alt | ModifierKeys.Control);
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateFromRight, Key.Right, ModifierKeys.Alt | ModifierKeys.Control);
            // Ctrl+Alt with an arrow copies from that neighbour; Alt+Shift with an arrow copies to
            // it.
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateToAbove, Key.Up, ModifierKeys.Alt | ModifierKeys.Shift);
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateToBelow, Key.Down, ModifierKeys.Alt | ModifierKeys.Shift);
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateToLeft, Key.Left, ModifierKeys.Alt | ModifierKeys.Shift);
            gestureItemSet.SetGesture(CellCommands.CellsDuplicateToRight, Key.Right, ModifierKeys.Alt | ModifierKeys.Shift);

            // - Column.
            gestureItemSet.SetGesture(ColumnCommands.ColumnsEditSchema, Key.M, ModifierKeys.Control);
            // Alt+OemPlus adds a column, while Ctrl+OemPlus is ZoomIn below.
            gestureItemSet.SetGesture(ColumnCommands.ColumnsAddLeft, Key.OemPlus, ModifierKeys.Alt);
            // Ctrl+Shift+Return adds a column, while Ctrl+Return opens the cell view.
            gestureItemSet.SetGesture(ColumnCommands.ColumnsAddRight, Key.Return, ModifierKeys.Control | ModifierKeys.Shift);

            // - Row.
            gestureItemSet.SetGesture(RowCommands.RowsAddAbove, Key.Insert);
            gestureItemSet.SetGesture(RowCommands.RowsAddBelow, Key.Insert, ModifierKeys.Shift);
            gestureItemSet.SetGesture(RowCommands.RowsAddAppend, Key.Insert, ModifierKeys.Control);
            gestureItemSet.SetGesture(RowCommands.RowsDuplicateBelow, Key.D, ModifierKeys.Control);
            // Alt+Up and Alt+Down move rows; adding Ctrl or Shift turns them into cell
            // duplication.
            gestureItemSet.SetGesture(RowCommands.RowsMoveUp, Key.Up, ModifierKeys.Alt);
            gestureItemSet.SetGesture(RowCommands.RowsMoveDown, Key.Down, ModifierKeys.Alt);

            // - Row/Grid Paging.
            gestureItemSet.SetGesture(RowCommands.RowPagePerRow, Key.F6);

            // Grid View.
            gestureItemSet.SetGesture(GridViewCommands.SelectAll, Key.A, ModifierKeys.Control);
            gestureItemSet.SetGesture(GridViewCommands.CopyHTML, Key.C, ModifierKeys.Control | ModifierKeys.Shift);
            gestureItemSet.SetGesture(GridViewCommands.ZoomOut, Key.OemMinus, ModifierKeys.Control);
            gestureItemSet.SetGesture(GridViewCommands.ZoomReset, Key.D0, ModifierKeys.Control);
            gestureItemSet.SetGesture(GridViewCommands.ZoomIn, Key.OemPlus, ModifierKeys.Control);
            gestureItemSet.SetGesture(GridViewCommands.AutoSizeColumnWidth, Key.F7);
            gestureItemSet.SetGesture(GridViewCommands.AutoSizeRowHeightSingle, Key.F8);
            gestureItemSet.SetGesture(GridViewCommands.AutoSizeRowHeightWrap, Key.F9);

            // Shared Extend - Navigation.
            gestureItemSet.SetGesture(NavigationExCommands.CommandDocumentFindShow, Key.O, ModifierKeys.Control | ModifierKeys.Shift);
            gestureItemSet.SetGesture(NavigationExCommands.CommandExecuteShow, Key.P, ModifierKeys.Control | ModifierKeys.Shift);
            gestureItemSet.SetGesture(NavigationExCommands.ActivateAreaGrid, Key.Home, ModifierKeys.Alt);
            gestureItemSet.SetGesture(NavigationExCommands.ActivateAreaNavigationPanel, Key.Delete, ModifierKeys.Alt);
            // Alt with Home, Delete, Next or End picks the panel area to activate.
            gestureItemSet.SetGesture(NavigationExCommands.ActivateAreaPropertiesPanel, Key.Next, ModifierKeys.Alt);
            gestureItemSet.SetGesture(NavigationExCommands.ActivateAreaActivityPanel, Key.End, ModifierKeys.Alt);
            gestureItemSet.SetGesture(NavigationExCommands.NavigateShowLocations, Key.Tab, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.NavigateDocumentPrevious, Key.Prior, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.NavigateDocumentNext, Key.Next, ModifierKeys.Control);
            // F4 alone shows the quick filter, Shift+F4 adds an inclusive filter, and Alt+F4 is
            // Exit.
            gestureItemSet.SetGesture(NavigationExCommands.ViewShowQuickFilter, Key.F4);
            gestureItemSet.SetGesture(NavigationExCommands.ViewShowFilter, Key.F12, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.ViewShowFilterAddInclusive, Key.F4, ModifierKeys.Shift);
            gestureItemSet.SetGesture(NavigationExCommands.NavigateGotoRow, Key.G, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.DetailShowCellView, Key.Return, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.ActivityShowSearch, Key.F, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.ActivityShowReplace, Key.H, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.ActivityShowSort, Key.F10, ModifierKeys.Control);
            gestureItemSet.SetGesture(NavigationExCommands.ActivityShowToolbox, Key.F5);
            gestureItemSet.SetGesture(NavigationExCommands.ActivityShowSummary, Key.F11, ModifierKeys.Control);

            // Shared Extend - Panle.
            gestureItemSet.SetGesture(PanelCommands.PanelMoveNext, Key.F3);

            // Return the updated gesture set.
            return gestureItemSet;
        }
    }
}
