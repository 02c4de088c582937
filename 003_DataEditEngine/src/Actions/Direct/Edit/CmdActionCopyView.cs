/*
 * Copies the current selection to the clipboard in three forms: a serialised CellBlock under the
 * custom format TextStoreEditable.CellBlock, plain Unicode text, and comma-separated-value text.
 * The CellBlock is filled from the view through a CellIteratorSource over the selection bounds. It
 * is then given the selection's shape before it is serialised and turned into text. DefaultFormat
 * controls the text conversion; when it is null, the default copy configuration from
 * ConfigurationExtensions is used. MakeClipboardLockError is shared with the other copy and export
 * commands to describe a clipboard that could not be set.
 */
using System.Runtime.InteropServices;
using System.Windows;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.ApplicationCore.WPF.Helper;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    public class CmdActionCopyView : Direct.Shared.CmdActionBase
    {

        public CmdActionCopyView()
            : base()
        {
            this.DefaultFormat = null;
        }

        #region Properties

        public IConfiguration DefaultFormat { get; set; }

        #endregion Properties

        #region Execute Command

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            View view = context.Presenter.DocumentView.DataView;
            CellSelection selection = context.Presenter.Selection;
            CellIteratorSource cellSource = new CellIteratorSource(view, selection.Bounds);
            // Any IConfiguration is accepted here, unlike the HTML and Markdown commands, which
            // need a specific configuration type.
            IConfiguration configuration = this.DefaultFormat ?? ConfigurationExtensions.CreateDefault_CopyCSV();

            string strText;

            // Copy to the clipboard
            IDataObject data_object = new DataObject();

            // Capture all the data in the region selected.
            CellBlock cellBlock = new CellBlock();
            cellBlock.Capture(view, cellSource);
            // UpdateShape runs after Capture, so the serialised block and its text reflect
            // selection.Shape and not only the rectangle iterated from Bounds.
            cellBlock.UpdateShape(selection.Shape);

            // Save the structured version
            string sermem = ClipboardManager.SaveCellBlock(cellBlock);

            // If more than one row, output as tabbed text.
            data_object.SetData("TextStoreEditable.CellBlock", sermem);
            // A single cell is copied as its raw value, with none of the configuration's
            // delimiters or quoting; two or more cells go through ToText.
            if (cellBlock.CellCount == 1)
                strText = cellBlock.GetValue(0, 0);
            else
                strText = cellBlock.ToText(configuration);

            // The same text is offered as both Unicode and CSV; an empty result leaves only the
            // CellBlock format on the data object.
            if (!string.IsNullOrEmpty(strText))
            {
                data_object.SetData(DataFormats.UnicodeText, strText, true);
                data_object.SetData(DataFormats.CommaSeparatedValue, strText, true);
            }

            try
            {
                // If this throws, ResultLevel becomes Error, and CmdActionCutView checks that
                // level before deleting anything.
                Clipboard.SetDataObject(data_object, true);
                this.RefreshClipboard = true;
            }
            catch (COMException comException)
            {
                this.ResultMessage = MakeClipboardLockError();
                this.ResultLevel = Constant.Execution.MessageLevel.Error;

                AppLog.Output.WriteError("Copying", "CmdActionCopyView", comException);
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
            if (!DataEdit.Engine.Actions.Helper.ActionHelper.CanReadAll(context))
                return false;

            if (context.Presenter.Selection.IsEmpty())
                return false;

            if (ActionHelper.LocalLicenseService.IsOverRowLimit(context.Presenter.Selection.Bounds.Height))
                return false;

            return true;
        }

        #endregion CanExecute Command Scope

        #region Public Helpers

        /// <summary>
        /// Builds the failure text for the user; when ClipboardHelper finds a locking window, that
        /// window's text is appended in quotes, otherwise only the first sentence is returned.
        /// </summary>
        public static string MakeClipboardLockError()
        {
            string who = ClipboardHelper.GetLockingWindowText();
            string message = "The clipboard operation failed.";

            if (!string.IsNullOrEmpty(who))
                message += "\n\nIt appears to be locked by '" + who + "'.";

            return message;
        }

        #endregion Public Helpers
    }
}
