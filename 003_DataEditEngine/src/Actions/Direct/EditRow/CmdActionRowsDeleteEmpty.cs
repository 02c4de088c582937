using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>This class represents an action to delete all rows which are completely empty.</summary>
    public class CmdActionRowsDeleteEmpty : CmdActionAsyncBase
    {
        /// <summary>
        /// Rows found empty by ExecuteAsync and removed by Execute; cleared on cancel so Execute
        /// then reports no deletions.
        /// </summary>
        private readonly List<Row> _listRowsDelete = new List<Row>();
        /// <summary>
        /// Culture captured when the action is constructed, not when it runs, and passed to the row
        /// comparer.
        /// </summary>
        private readonly CultureInfo _ciCalcRegion = CultureInfo.CurrentCulture;

        #region Constructor

        /// <summary>Initializes a new instance of the CmdActionRowsDeleteEmpty class.</summary>
        public CmdActionRowsDeleteEmpty()
        {
            ApplyScope = EditScope.Document;
            IgnoreSymbols = false;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the area over which the action is to be applied.</summary>
        public EditScope ApplyScope { get; set; }

        /// <summary>Gets or sets whether to ignore symbols when comparing rows.</summary>
        public bool IgnoreSymbols { get; set; }

        #endregion

        #region Methods

        /// <summary>Prepares asynchronously.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <param name="monitor">The Monitor to be used for asynchronous activities.</param>
        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            // context - check
            if (!ActionHelper.CheckContextViewAsync(context))
                return;

            View viewRef = context.Presenter.DocumentView.DataView;
            // With no column parameter every view column is tested, so a row counts as empty only
            // if all its cells are empty.
            Column[] columnsCheck = objParams.GetParameter<Column[]>(null);
            if ((columnsCheck == null) || (columnsCheck.Length == 0))
                columnsCheck = viewRef.Columns.ToArray();

            // Case matching is off because emptiness does not depend on case.
            RowAccessor accessorCompare = new RowAccessor(columnsCheck, false, IgnoreSymbols, _ciCalcRegion);

            int position;
            int rowFinish;
            // initialise
            if (ApplyScope == EditScope.Selection)
            {
                position = context.Presenter.Selection.Bounds.TopRow;
                rowFinish = context.Presenter.Selection.Bounds.BottomRow;
            }
            else
            {
                position = 0;
                // Document scope covers every row of the view, so with zero rows rowFinish is -1
                // and the loop never runs.
                rowFinish = viewRef.Rows.Count - 1;
            }

            // Task size is the inclusive row count, e.g. rows 3 to 7 give 5.
            monitor.Initialise("Delete Empty Rows", rowFinish - position + 1);
            monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");

            Row rowTest;
            // find empty rows
            while ((position <= rowFinish) && (monitor.Running == true))
            {
                rowTest = viewRef.Rows[position];
                if (accessorCompare.IsRowEmpty(rowTest))
                    // add to delete list
                    _listRowsDelete.Add(rowTest);

                position++;
                // Progress is reported after the increment, so it runs one ahead of the rows
                // scanned.
                monitor.UpdateProgress(position + 1);
            }

            // cancelling?
            if (monitor.Running == false)
                _listRowsDelete.Clear();
        }

        /// <summary>Executes the command using the specified context.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <returns>An ActionCapture object containing the change made to the grid.</returns>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // any rows found
            if (_listRowsDelete.Count == 0)
            {
                ResultMessage = "No rows deleted";
                // Returning null records no undo entry when nothing changed.
                return null;
            }

            View viewRef = context.Presenter.DocumentView.DataView;
            // Selection is taken before the rows are removed so undo can restore it.
            CellSelection selectionCapture = context.Presenter.Selection;

            // capture the edit data
            viewRef.Source.BeginCapture();

            // remove the rows
            viewRef.Rows.RemoveBlock(_listRowsDelete);

            // All empty rows are removed in one block inside a single capture, so one undo
            // restores them all.
            ResultMessage = $"{_listRowsDelete.Count} rows deleted";
            ResultLevel = MessageLevel.Success;

            // create change
            return new ActionCaptureGridChange(this, context, selectionCapture, viewRef.Source.EndCapture());
        }

        /// <summary>Gets whether can execute with the specified parameters.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <returns>true if the action can be executed; false otherwise.</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanEditAll(context))
                return false;

            View viewRef = context.Presenter.DocumentView.DataView;
            Column[] columnsCheck = objParams.GetParameter<Column[]>(null);
            if ((columnsCheck == null) || (columnsCheck.Length == 0))
                return (viewRef.Columns.Count > 0) && (viewRef.Rows.Count > 0);
            return viewRef.Rows.Count > 0;
        }

        #endregion
    }
}
