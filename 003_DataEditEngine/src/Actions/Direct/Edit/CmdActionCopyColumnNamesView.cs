/*
 * Copies column names to the clipboard as text, either every column of the view or only the
 * columns under the current selection, chosen by a boolean command parameter. Without a CSV
 * configuration the names are joined one per line. With a ConfigurationCSV they are joined on the
 * field separator, and each name passes through CellFormater and is wrapped by CSVQuoteModeHelper.
 * The result goes on the clipboard as both Text and UnicodeText, and a locked clipboard is
 * reported through ResultMessage and ResultLevel rather than thrown. Nothing in the document
 * changes, so Execute always returns null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.TabularFormat;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    public class CmdActionCopyColumnNamesView : Direct.Shared.CmdActionBase
    {
        public CmdActionCopyColumnNamesView()
            : base()
        {
            this.DefaultFormat = null;
        }

        #region Properties

        /// <summary>
        /// Only a ConfigurationCSV value changes the output; null or any other configuration type
        /// gives the plain newline-separated list.
        /// </summary>
        public IConfiguration DefaultFormat { get; set; }

        #endregion Properties

        #region Execute Command

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            View grid = context.Presenter.DocumentView.DataView;
            // A missing parameter reads as false, which means only the selection's columns are
            // used.
            bool all = objParams.GetParameter<bool>(false);

            ConfigurationCSV config = this.DefaultFormat as ConfigurationCSV;
            CellSelection selection = context.Presenter.Selection;
            CellIteratorSource iterator = new CellIteratorSource(grid, selection.Bounds);

            StringBuilder text = new StringBuilder();
            IDataObject data_object = new DataObject();

            IEnumerable<WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column> columns = (all)? grid.Columns:
                iterator.Columns();

            if (config == null)
            {
                foreach (WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column in columns)
                {
                    if (text.Length > 0)
                        text.Append('\n');
                    text.Append(column.Name);
                }
            }
            else
            {
                CellFormater cellFormater = new CellFormater(config.Delimeters, config.CellSeperator);

                string cellOpen = config.Delimeters.FieldOpenString;
                string cellClose = config.Delimeters.FieldCloseString;
                string cellSeperate = config.Delimeters.FieldSeparateString;

                // A delimiter given on only one side is copied to the other, so an open string of
                // " with an empty close string wraps both ends in ".
                if (cellOpen.Length > 0 && cellClose.Length == 0)
                    cellClose = cellOpen;
                if (cellOpen.Length == 0 && cellClose.Length > 0)
                    cellOpen = cellClose;

                bool isSimple;

                foreach (WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column in columns)
                {
                    if (text.Length > 0)
                        text.Append(cellSeperate);

                    // The formatter's isSimple flag travels with the processed text to
                    // AppendQuoted, together with AlwaysSurround, and these decide how the name is
                    // wrapped.
                    string rawText = cellFormater.ProcessString(column.Name, out isSimple);

                    CSVQuoteModeHelper.AppendQuoted(text, cellOpen, cellClose, rawText, isSimple, config.AlwaysSurround);
                }
            }

            // When no names were produced the data object stays empty, but it is still placed on
            // the clipboard below.
            if (text.Length > 0)
            {
                string seval = text.ToString();
                data_object.SetData(DataFormats.Text, seval, true);
                data_object.SetData(DataFormats.UnicodeText, seval, true);
            }

            try
            {
                // Passing true keeps the data on the clipboard after the application exits;
                // RefreshClipboard is set only when this call succeeds.
                Clipboard.SetDataObject(data_object, true);
                this.RefreshClipboard = true;
            }
            catch (COMException comException)
            {
                this.ResultMessage = Edit.CmdActionCopyView.MakeClipboardLockError();
                this.ResultLevel = Constant.Execution.MessageLevel.Error;

                AppLog.Output.WriteError("Copying Column Names", "CmdActionCopyColumnNamesView", comException);
            }

            return null;
        }

        #endregion Execute Command

        #region CanExecute Command Scope

        /// <summary>Defines the method that determines whether the command can execute in its current state.</summary>
        /// <param name="objParams">Data used by the command.
        /// If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>Returns true if this command can be executed; otherwise false.</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!DataEdit.Engine.Actions.Helper.ActionHelper.CanEditAll(context))
                return false;

            // With the all parameter the view needs at least one column; otherwise the selection
            // must be non-empty. Both paths first require CanEditAll.
            if (objParams.GetParameter<bool>(false))
            {
                if (context.Presenter.DocumentView.DataView.Columns.Count > 0)
                    return true;
            }
            else if (!context.Presenter.Selection.IsEmpty())
                return true;

            return false;
        }

        #endregion CanExecute Command Scope
    }
}
