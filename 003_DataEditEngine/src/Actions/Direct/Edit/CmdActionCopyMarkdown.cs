/*
 * Copies the whole view or the current selection to the clipboard as Markdown, picked by a boolean
 * command parameter. It uses DefaultFormat when that is a ConfigurationMarkdown and a default
 * ConfigurationMarkdown otherwise. The Markdown goes on the clipboard as Unicode text and,
 * HTML-encoded inside a pre element, in the HTML format, so targets that read HTML see it as
 * preformatted text. A locked clipboard is reported through ResultMessage and ResultLevel, and
 * because nothing is edited the method returns null.
 */
using System.Runtime.InteropServices;
using System.Windows;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.Helper;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.ApplicationCore.WPF.Windows;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    public class CmdActionCopyMarkdown : Direct.Shared.CmdActionBase
    {

        public CmdActionCopyMarkdown()
            : base()
        {
        }

        #region Properties

        public IConfiguration DefaultFormat { get; set; }

        #endregion Properties

        #region Execute Command

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            bool bAll = objParams.GetParameter<bool>(false);
            View view = context.Presenter.DocumentView.DataView;
            CellSelection selection = context.Presenter.Selection;
            // The as cast turns a DefaultFormat of any other type into null, which falls back to
            // the defaults on the next line.
            ConfigurationMarkdown config = this.DefaultFormat as ConfigurationMarkdown;

            config = config ?? new ConfigurationMarkdown();

            string strMarkdown;
            // For a selection, CreateSelectionView narrows the view to the selected cells before
            // compiling.
            if (bAll)
                strMarkdown = view.CompileMarkdownData(config);
            else
                strMarkdown = selection.CreateSelectionView(view).CompileMarkdownData(config);

            // Copy to the clipboard
            IDataObject data_object = new DataObject();
            // Skipped for an empty result; otherwise a Markdown text of a<b is stored in the HTML
            // format as <pre>a&lt;b</pre>, with markup characters kept literal.
            if (!string.IsNullOrEmpty(strMarkdown))
            {
                data_object.SetData(DataFormats.UnicodeText, strMarkdown, true);

                // The Markdown text is also placed, encoded as preformatted text, in the HTML
                // clipboard format alongside plain Unicode.
                Functions.CopyHtmlToDataObject(data_object, "<pre>" + System.Net.WebUtility.HtmlEncode(strMarkdown) + "</pre>");
            }

            try
            {
                // Passing true keeps the data available after the application exits;
                // RefreshClipboard is raised only when this succeeds.
                Clipboard.SetDataObject(data_object, true);
                this.RefreshClipboard = true;
            }
            catch (COMException comException)
            {
                this.ResultMessage = Edit.CmdActionCopyView.MakeClipboardLockError();
                this.ResultLevel = MessageLevel.Error;

                AppLog.Output.WriteError("Copying Markdown", "CmdActionCopyMarkdown", comException);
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
            // Only read access is needed here, unlike copying column names, which requires
            // CanEditAll.
            if (!DataEdit.Engine.Actions.Helper.ActionHelper.CanReadAll(context))
                return false;

            if (context.Presenter.Selection.IsEmpty())
                return false;

            // The selection height is checked against the license row limit even when the whole
            // view is copied.
            if (ActionHelper.LocalLicenseService.IsOverRowLimit(context.Presenter.Selection.Bounds.Height))
                return false;

            return true;
        }

        #endregion CanExecute Command Scope
    }
}
