/*
 * Shows several data rows side by side, one grid column per row and one grid row per view column,
 * with the field names down the left, and routes the window's commands to the view model. The
 * DataContext drives everything: assigning it sets ViewModel, which subscribes to PropertyChanged,
 * rebuilds the edit and navigate grids in code and restores the saved window position. Routed
 * commands go through CommandMap to view-model commands, passing a placement or a move direction
 * where one applies. Closing asks the view model to confirm; once closed, the window saves its
 * position, detaches its handlers and drops the view model.
 */
using CellPlacement = DataEdit.Engine.Actions.Constant.Activity.CellPlacement;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Commands;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Model;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow
{
    /// <summary>
    /// Interaction logic for WindowPagePerRow.xaml
    /// </summary>
    public partial class WindowPagePerRow : ThemeWindow
    {
        /// <summary>
        /// Created on first read of RoutedCommandBindings and then reused, so the constructor and
        /// any XAML binding share one collection.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings = null;
        private WindowPagePerRowModel _pagePerRowModel = null;

        public WindowPagePerRow()
        {
            this.InitializeComponent();

            this.Loaded += Window_Loaded;
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.DataContextChanged += Window_DataContextChanged;
            // The lambdas in these bindings read ViewModel only when they run, so registering them
            // here, before any DataContext exists, still reaches whichever view model is set
            // later.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }
        protected override void OnSourceInitialized(EventArgs e)
        {
            // A window with an owner takes the owner's icon; an ownerless window keeps its own.
            if (this.Owner != null)
            {
                this.Icon = this.Owner.Icon;
            }

            WindowHelper.HideMaximizeBox(this);

            base.OnSourceInitialized(e);
        }

        #region Properties

        /// <summary>
        /// Only the setter manages the PropertyChanged subscription, so the view model should be
        /// replaced through this property and not through the field.
        /// </summary>
        public WindowPagePerRowModel ViewModel
        {
            get => _pagePerRowModel;
            private set
            {
                // Assigning the same instance again does nothing, which avoids a second
                // subscription and a needless grid rebuild.
                if (!object.Equals(_pagePerRowModel, value))
                {
                    //----------------------
                    // Remove the event handler associated with the old value
                    //----------------------
                    if (_pagePerRowModel != null) _pagePerRowModel.PropertyChanged -= this.ViewModel_PropertyChanged;

                    _pagePerRowModel = value;

                    //---------------
                    // Add the event handler associated with the new value
                    //---------------
                    if (_pagePerRowModel != null) _pagePerRowModel.PropertyChanged += this.ViewModel_PropertyChanged;

                    // A null value also lands here, and UpdateGrid then clears both grids and
                    // returns early.
                    this.UpdateGrid();
                }
            }
        }

        /// <summary>
        /// Bindable command bindings for this window
        /// </summary>
        public CommandBindingCollection RoutedCommandBindings => _routedCommandBindings ?? (_routedCommandBindings = new CommandBindingCollection()
        {
            new CommandBinding(PagePerRowCommands.RowAddAbove,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.BeforePosition)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.BeforePosition)),
            new CommandBinding(PagePerRowCommands.RowAddBelow,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.AfterPosition)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.AfterPosition)),
            new CommandBinding(PagePerRowCommands.RowAddAppend,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.Append)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.Append)),
            new CommandBinding(PagePerRowCommands.RowDuplicateAbove,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.BeforePosition)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.BeforePosition)),
            new CommandBinding(PagePerRowCommands.RowDuplicateBelow,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.AfterPosition)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.AfterPosition)),
            new CommandBinding(PagePerRowCommands.RowDelete,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDelete)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDelete)),
            new CommandBinding(PagePerRowCommands.Copy,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandCopy)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy)),
            new CommandBinding(PagePerRowCommands.CopyHTML,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandCopyHTML)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandCopyHTML)),
            new CommandBinding(PagePerRowCommands.EditorAdd,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandEditorAdd)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandEditorAdd)),
            new CommandBinding(PagePerRowCommands.EditorRemove,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandEditorRemove)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandEditorRemove)),
            new CommandBinding(PagePerRowCommands.EditorMoveFirst,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandEditorMove, "first")
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandEditorMove, "first")),
            new CommandBinding(PagePerRowCommands.EditorMovePrevious,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandEditorMove, "prev")
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandEditorMove, "prev")),
            new CommandBinding(PagePerRowCommands.EditorMoveNext,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandEditorMove, "next")
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandEditorMove, "next")),
            new CommandBinding(PagePerRowCommands.EditorMoveLast,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandEditorMove, "last")
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandEditorMove, "last")),
            new CommandBinding(PagePerRowCommands.EditorReset,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandResetEdit)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandResetEdit)),
            new CommandBinding(PagePerRowCommands.EditorSave,
                                (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSaveEdit)
                              , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSaveEdit)),
            new CommandBinding(PagePerRowCommands.ClosePagePerRow, (sender, args) => CommandMap.Exceute(sender, args, ActionClose), (sender, args) => CommandMap.CanExceute(sender, args, CanClose)),
            new CommandBinding(PagePerRowCommands.DocumentSave
             , (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSaveDocument)
             , (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSaveDocument)),
        });

        /// <summary>
        /// The command parameter takes precedence over paramsAlt, and the chosen value is read as a
        /// string, so a non-string parameter arrives as null. CompleteOperation runs before Close,
        /// and Close then raises Closing, where ConfirmClose can still cancel.
        /// </summary>
        private void ActionClose(object sender, ExecutedRoutedEventArgs e, object paramsAlt)
        {
            if (this.ViewModel == null) return;

            this.ViewModel.CompleteOperation((e.Parameter ?? paramsAlt) as string);
            this.Close();
        }

        private bool CanClose(object sender, CanExecuteRoutedEventArgs e, object paramsAlt)
        {
            // Without a view model the close command is disabled.
            if (this.ViewModel == null) return false;

            return this.ViewModel.CanCompleteOperation((e.Parameter ?? paramsAlt) as string);
        }
        #endregion


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled only when a view model exists and ConfirmClose returns false;
            // with no view model the window always closes.
            e.Cancel = this.ViewModel != null && !this.ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                // Saves to the same "Position" path that Window_DataContextChanged reads from, so
                // the next window opened with these settings starts where this one ended.
                var savePosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
                savePosition.WindowToSettings(this);
            }


            // Detaching the handlers before clearing the view model keeps a later DataContext
            // change from running on a closed window.
            this.Loaded -= Window_Loaded;
            this.Closing -= Window_Closing;
            this.Closed -= Window_Closed;
            this.DataContextChanged -= Window_DataContextChanged;
            // Going through the property unsubscribes from the view model's PropertyChanged and
            // empties both grids.
            this.ViewModel = null;

        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is not a WindowPagePerRowModel becomes null through the as-cast.
            this.ViewModel = (this.DataContext as WindowPagePerRowModel);

            // Restores the position saved by Window_Closed, passing 900 and 700 to
            // SettingsToWindow.
            var savePosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            savePosition.SettingsToWindow(this, 900, 700);
        }


        /// <summary>
        /// Attached to each cell TextBox in UpdateGrid; focusing any cell makes the row that owns
        /// it current, reached through the cell's Owner.Parent.
        /// </summary>
        private void TxtBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if ((sender is TextBox txtBox) && (txtBox.DataContext is RowCell cell))
            {
                this.ViewModel.RowCurrent = cell.Owner.Parent;
            }
        }

        private void Control_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to the nearest ContentControl, which in the
            // navigate grid carries one EditRows entry as DataContext. The row becomes current
            // only when that DataContext is a RowNavigate. Using the Preview event lets this run
            // even if a child control handles the click.
            if (sender is DependencyObject dpo && dpo.FindVisualParent<ContentControl>() is ContentControl cc && cc.DataContext is RowNavigate rn)
            {
                this.ViewModel.RowCurrent = rn;
            }
        }
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a ViewColumns change rebuilds the grids; a change under any other name,
            // EditRows included, leaves the layout as it is.
            if (e.PropertyName == "ViewColumns") this.UpdateGrid();
        }

        /// <summary>
        /// Rebuilds both grids from scratch. Column 0 holds the names, column 1 is a 5-pixel gap,
        /// and EditRows entry i sits in column i + 2. For example, 3 entries and 4 view columns
        /// give gridEdit 5 columns, 4 rows, 4 labels and 12 text boxes, and gridNavigate 5 columns,
        /// 1 row, an empty label and 3 navigators.
        /// </summary>
        private void UpdateGrid()
        {
            // FindResource throws when a key is missing, and it runs even when the view model is
            // null, so both styles must exist in the window's resources.
            var borderStyle = this.FindResource("borderStyle") as Style;
            var labelStyle = this.FindResource("labelStyle") as Style;


            // Clearing first keeps repeated rebuilds from stacking elements and leaves both grids
            // empty when there is nothing to show.
            this.gridEdit.ColumnDefinitions.Clear();
            this.gridEdit.RowDefinitions.Clear();
            this.gridEdit.Children.Clear();
            this.gridNavigate.ColumnDefinitions.Clear();
            this.gridNavigate.RowDefinitions.Clear();
            this.gridNavigate.Children.Clear();



            if (this.ViewModel?.ViewColumns == null) return;

            var colDef = new ColumnDefinition();
            colDef.Width = GridLength.Auto;
            // Both name columns share the "Name" size group, so the navigate grid's first column
            // matches the width of the edit grid's label column whenever a shared size scope
            // encloses both grids.
            colDef.SharedSizeGroup = "Name";
            this.gridEdit.ColumnDefinitions.Add(colDef);
            colDef = new ColumnDefinition();
            colDef.Width = GridLength.Auto;
            colDef.SharedSizeGroup = "Name";
            this.gridNavigate.ColumnDefinitions.Add(colDef);


            colDef = new ColumnDefinition();
            colDef.Width = new GridLength(5, GridUnitType.Pixel);
            this.gridEdit.ColumnDefinitions.Add(colDef);
            colDef = new ColumnDefinition();
            colDef.Width = new GridLength(5, GridUnitType.Pixel);
            this.gridNavigate.ColumnDefinitions.Add(colDef);


            for (int i = 0; i < this.ViewModel.EditRows.Count; i++)
            {
                var entItem = this.ViewModel.EditRows[i];

                colDef = new ColumnDefinition();
                // Equal star widths give every row the same share of the remaining width.
                colDef.Width = new GridLength(1.0, GridUnitType.Star);
                this.gridEdit.ColumnDefinitions.Add(colDef);
                colDef = new ColumnDefinition();
                colDef.Width = new GridLength(1.0, GridUnitType.Star);
                this.gridNavigate.ColumnDefinitions.Add(colDef);
            }
            foreach (var col in this.ViewModel.ViewColumns)
            {
                // One auto-height row per view column in the edit grid, while the navigate grid
                // gets a single row for all navigators.
                var rowDef = new RowDefinition();
                rowDef.Height = GridLength.Auto;
                this.gridEdit.RowDefinitions.Add(rowDef);
            }
            {
                var rowDef = new RowDefinition();
                rowDef.Height = GridLength.Auto;
                this.gridNavigate.RowDefinitions.Add(rowDef);
            }

            for (int row = 0; row < this.ViewModel.ViewColumns.Count; row++)
            {
                var col = this.ViewModel.ViewColumns[row];

                var border = new Border();
                border.Style = borderStyle;

                var txtBlck = new TextBlock();
                txtBlck.Text = col.DisplayName;
                txtBlck.TextWrapping = TextWrapping.Wrap;
                // Capping the label width makes long field names wrap instead of widening the
                // shared name column.
                txtBlck.MaxWidth = 250;
                txtBlck.Style = labelStyle;

                border.Child = txtBlck;

                Grid.SetRow(border, row);
                Grid.SetColumn(border, 0);
                this.gridEdit.Children.Add(border);
            }
            {
                // An empty placeholder fills the navigate grid's name column next to the
                // navigators.
                var txtBlock = new TextBlock();
                txtBlock.Text = System.String.Empty;
                Grid.SetRow(txtBlock, 0);
                Grid.SetColumn(txtBlock, 0);
                this.gridNavigate.Children.Add(txtBlock);
            }



            for (int outerIndex = 0; outerIndex < this.ViewModel.EditRows.Count; outerIndex++)
            {
                var entItem = this.ViewModel.EditRows[outerIndex];


                for (int row = 0; row < this.ViewModel.ViewColumns.Count; row++)
                {
                    // Cells are read by view-column position, so each entry needs at least
                    // ViewColumns.Count cells, in the same order as the columns.
                    var entRow = entItem.RowCells[row];

                    var txtBlock = new TextBox();
                    // The DataContext lets TxtBox_GotKeyboardFocus find the RowCell behind this
                    // text box.
                    txtBlock.DataContext = entRow;
                    txtBlock.GotKeyboardFocus += this.TxtBox_GotKeyboardFocus;
                    var bind = new Binding();
                    bind.Source = entRow;
                    bind.Path = new PropertyPath("Value");
                    bind.Mode = BindingMode.TwoWay;
                    // Each keystroke is written to the cell's Value right away, not when focus
                    // leaves the box.
                    bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    BindingOperations.SetBinding(txtBlock, TextBox.TextProperty, bind);
                    bind = new Binding();
                    bind.Source = entItem;
                    bind.Path = new PropertyPath("IsReadOnly");
                    bind.Mode = BindingMode.OneWay;
                    // Read-only state follows the row entry, so every cell of a read-only row is
                    // locked together.
                    BindingOperations.SetBinding(txtBlock, TextBoxBase.IsReadOnlyProperty, bind);

                    Grid.SetRow(txtBlock, row);
                    // The offset of 2 skips the name column and the gap column.
                    Grid.SetColumn(txtBlock, outerIndex + 2);
                    this.gridEdit.Children.Add(txtBlock);
                }
            }


            for (int outerIndex = 0; outerIndex < this.ViewModel.EditRows.Count; outerIndex++)
            {
                var entItem = this.ViewModel.EditRows[outerIndex];

                var cc = new ContentControl();
                cc.DataContext = entItem;
                // The indexer searches only this window's own Resources, unlike FindResource, so
                // the template must be defined at window level.
                cc.ContentTemplate = (DataTemplate)this.Resources["navigatorTemplate"];

                var bindCC = new Binding();
                bindCC.Source = entItem;
                // A binding with a source and no path makes the row entry itself the content that
                // the navigator template renders.
                BindingOperations.SetBinding(cc, ContentControl.ContentProperty, bindCC);

                Grid.SetRow(cc, 0);
                // Navigators use the same column offset as the text boxes, so each one sits above
                // the cells of its own row.
                Grid.SetColumn(cc, outerIndex + 2);
                this.gridNavigate.Children.Add(cc);
            }
        }
    }
}
