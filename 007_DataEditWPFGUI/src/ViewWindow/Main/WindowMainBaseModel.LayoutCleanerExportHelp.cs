/*
 * Serves as the command handlers of the main window view model. It applies view layouts, routes
 * row/column/cell navigation to the current document and closes panels. It also creates, opens and
 * runs data-cleaner rule sets, exports data as text or to Excel, edits data profiles and commands,
 * and shows help, license and version messages. Each handler reads DocumentCurrent when it is
 * called, and most Can methods return false while there is no current document or it is
 * processing. Cleaner rule files are opened through the resource service's OpenCleanerCache, keyed
 * by file name. Text export shares one parameters object with its inline dialog and reads it back
 * afterwards to build the export command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Windows.API;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params;
using WelmeLio.Windows.COMWrapper.Excel.Common;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText.Params;
using DataEdit.Engine.Actions.Direct.Exchange;
using DataEdit.WPFGUI.ActionView.Navigation;
using DataEdit.WPFGUI.ViewWindow.CommandEdit;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Params;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Params;
using System.Windows;

using WelmeLio.Core.MVVM.Interface.DragDrop;

using WelmeLio.Core;
using WelmeLio.ApplicationCore.WPF.Areas.About.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckLicense.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.ManageLicense.Messages;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;
using System.Linq.Expressions;

using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Page;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.PagePerRow;
using WelmeLio.ApplicationCore.WPF.Areas.About;
using WelmeLio.ApplicationCore.WPF.Areas.CheckLicense;
using WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion;
using WelmeLio.ApplicationCore.WPF.Areas.ManageLicense;
using DataEdit.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.EditorDataCleaner;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.Text;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    public abstract partial class WindowMainBaseModel : BaseWindowViewModel, IPageContainer, IDropable
    {
        #region View Methods - Activity

        /// <summary>
        /// Returns false only for a null layout; any other call returns true even when no view was
        /// changed, for example when there is no current document or the scope value matches none
        /// of the cases.
        /// </summary>
        private bool ActionViewLayoutApply(ViewLayoutRecord viewLayout, LayoutApplicationScope applicationScope)
        {
            if (viewLayout == null)
                return false;

            switch (applicationScope)
            {
                // Walks every page in _documentPages; pages that do not implement IPageData have
                // no views here and are skipped.
                case LayoutApplicationScope.AllDocuments:
                    foreach (var tmpPage in _documentPages)
                    {
                        if (tmpPage is IPageData tmpPageData)
                        {
                            foreach (var tmpDocView in tmpPageData.Views)
                            {
                                tmpDocView.ApplyLayout(viewLayout);
                            }
                        }
                    }

                    break;

                // Applies to every view of the current document only; with no current document
                // nothing happens.
                case LayoutApplicationScope.Document:
                    if (DocumentCurrent is { } tmpDocCurrent)
                    {
                        foreach (var tmpDocView in tmpDocCurrent.Views)
                        {
                            tmpDocView.ApplyLayout(viewLayout);
                        }
                    }

                    break;

                case LayoutApplicationScope.View:
                    // The null-conditional stops the call when there is no current document.
                    DocumentCurrent?.ViewCurrent.ApplyLayout(viewLayout);
                    break;
            }

            return true;
        }

        #endregion

        #region MVVM Methods - Navigate - Rows

        /// <summary>
        /// A new command object is built on each call and handed the raw parameter; with no current
        /// document the call does nothing.
        /// </summary>
        private void ActionViewNavigateRow(object objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionGotoViewRow(), objParam);
        }

        private bool CanViewNavigateRow(object objParam)
        {
            // With no current document a null ActionContext is passed, and the command's static
            // CanExecute decides what that means; the column and cell handlers below follow the
            // same pattern.
            return CmdActionGotoViewRow.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }

        #endregion

        #region MVVM Methods - Navigate - Columns

        private void ActionViewNavigateColumn(object objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionGotoViewColumn(), objParam);
        }

        private bool CanViewNavigateColumn(object objParam)
        {
            return CmdActionGotoViewColumn.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }

        #endregion

        #region MVVM Methods - Navigate - Cells

        private void ActionViewNavigateCell(object objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionGotoViewCell(), objParam);
        }

        private bool CanViewNavigateCell(object objParam)
        {
            return CmdActionGotoViewCell.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }

        #endregion

        #region MVVM Methods - Panel - Super

        /// <summary>
        /// Closing means setting the panel type back to None, which is also what the matching Can
        /// method tests for.
        /// </summary>
        private void ActionNavigateCloseCurrent(object objParam)
        {
            SuperPanelType = SuperPanelType.None;
        }

        private bool CanNavigateCloseCurrent(object objParam) { return SuperPanelType != SuperPanelType.None; }

        #endregion

        #region MVVM Methods - Panel - Sub

        /// <summary>
        /// Same pattern as the super panel: None means closed, so the command is enabled only while
        /// a sub panel is shown.
        /// </summary>
        private void ActionDetailCloseCurrent(object objParam) { SubPanelType = SubPanelType.None; }

        private bool CanDetailCloseCurrent(object objParam) { return SubPanelType != SubPanelType.None; }

        private void ActionActivityCloseCurrent(object objParam)
        {
            DocumentCurrent?.CloseActivityPanel();
        }

        /// <summary>
        /// With no current document the ?? fallback disables the command.
        /// </summary>
        private bool CanActivityCloseCurrent(object objParam) { return DocumentCurrent?.CanCloseActivityPanel() ?? false; }

        #endregion

        #region MVVM Methods - Data Cleaner - New 

        private void ActionDataCleanerNew(object objParam)
        {
            if (DocumentCurrent != null)
            {
                DataCleaner_EditorNew();
            }
        }

        /// <summary>
        /// Also disabled while a cleaner editor is already visible, so only one editor is opened at
        /// a time; the Open command uses the same checks.
        /// </summary>
        private bool CanDataCleanerNew(object objParam)
        {
            if (DocumentCurrent is not { } tmpDocCurrent) { return false; }
            if (tmpDocCurrent.IsProcessing) { return false; }

            return !DataCleaner_EditorVisible();
        }

        #endregion

        #region MVVM Methods - Data Cleaner - Open

        private void ActionDataCleanerOpenFile(object objParam)
        {
            if (DocumentCurrent != null)
            {
                // An empty or null name is treated as a cancelled browse and nothing is opened.
                var tmpFileName = DataCleaner_FileBrowse();

                if (!string.IsNullOrEmpty(tmpFileName))
                {
                    // The cache is keyed by the file name, and the lambda gives it a way to load
                    // the rules from that file; the returned handle is passed on to the editor.
                    var tmpOpenHandle   = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().OpenCleanerCache.Open(tmpFileName, () => DataCleanRules.FromFile(tmpFileName));

                    DataCleaner_EditorOpen(tmpOpenHandle);
                }
            }
        }

        private bool CanDataCleanerOpenFile(object objParam)
        {
            if (DocumentCurrent is not { } tmpDocCurrent) { return false; }
            if (tmpDocCurrent.IsProcessing) { return false; }

            return !DataCleaner_EditorVisible();
        }

        #endregion

        #region MVVM Methods - Data Cleaner - Command

        private void ActionDataCleanerExecute(object objParam)
        {
            // Null is the default, so a parameter that yields no CleanerCommand simply skips the
            // run.
            var tmpCommand = objParam.GetParameter<CleanerCommand>(null);

            if (tmpCommand != null
             && DocumentCurrent is {} tmpDocumentCurrent
             && tmpCommand.IsValid)
            {
                // The using block disposes the cache handle as soon as the run call returns.
                using (var tmpOpenHandle = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().OpenCleanerCache.Open(tmpCommand.FileName, () => DataCleanRules.FromFile(tmpCommand.FileName)))
                {
                    // Only CommandScope.Customized maps to the selection; every other scope value
                    // runs over the whole document. For example, a command saved with Customized
                    // scope cleans just the selected cells.
                    DataCleaner_Run(tmpOpenHandle.DataCleaner, tmpCommand.Scope == CommandScope.Customized ? EditScopeMulti.Selection : EditScopeMulti.Document);
                }
            }
        }

        /// <summary>
        /// Mirrors the checks in ActionDataCleanerExecute so the command is enabled exactly when a
        /// run would start.
        /// </summary>
        private bool CanDataCleanerExecute(object objParam)
        {
            var tmpCommand = objParam.GetParameter<CleanerCommand>(null);

            if (tmpCommand is null) { return false; }
            if (DocumentCurrent is not { } tmpDocCurr) { return false; }
            if (tmpDocCurr.IsProcessing) { return false; }

            return tmpCommand.IsValid;
        }

        #endregion

        #region MVVM Methods - Document - Export Data

        private void ActionDocumentExport(object objParam)
        {
            if (DocumentCurrent?.ViewCurrent == null)
            {
                return;
            }

            // Both are captured into locals so that the export command is started on the document
            // that was current when the dialog opened.
            var tmpDocument = DocumentCurrent;
            var tmpView = tmpDocument.ViewCurrent;

            // Selection scope is preselected only when more than one cell is selected: an empty
            // selection or a single cell defaults to the whole document. SourceCallback lets the
            // dialog build its preview from the same method used below.
            var tmpImportParameters = new ExportTextParams
            {
                CultureCode    = tmpDocument.DataDocument.DocumentRegion.Name,
                SourceColumns  = tmpDocument.DataDocument.DocumentTable.Columns,
                DocumentScope  = tmpView.Selection.IsEmpty() || tmpView.Selection.IsSingle() ? WindowExportTextModel.ExportScope.Whole : WindowExportTextModel.ExportScope.Selection,
                ExportTarget   = null,
                SourceCallback = GetExportPreviewSource,
                Configuration  = tmpDocument.DataDocument.Configuration
            };

            // The dialog gets this same parameters object, so DocumentScope and TargetPath are
            // read back from it after confirmation; a null result from ShowViewInline counts as
            // cancelled.
            if (ViewManager.ShowViewInline<WindowExportTextModel>(this, re =>
                {
                    re.Parameters = tmpImportParameters;
                })
               .GetValueOrDefault())
            {
                // The source is computed again here from the confirmed scope, not taken from the
                // preview.
                var tmpCmdExport = new CmdExportTextTable
                {
                    Source        = GetExportPreviewSource(tmpImportParameters.DocumentScope == WindowExportTextModel.ExportScope.Whole),
                    Configuration = tmpImportParameters.Configuration,
                    TargetPath    = tmpImportParameters.TargetPath
                };

                tmpDocument.StartCommandAction(tmpCmdExport);
            }
        }

        /// <summary>
        /// Returns the whole data view, or a view over the current selection built from it; null
        /// when there is no current view.
        /// </summary>
        private IReportSource GetExportPreviewSource(bool wholeDocument)
        {
            if (DocumentCurrent?.ViewCurrent == null)
            {
                return null;
            }

            var tmpCurrView = DocumentCurrent.ViewCurrent;

            if (wholeDocument)
            {
                return tmpCurrView.DocumentView.DataView;
            }

            return tmpCurrView.Selection.CreateSelectionView(tmpCurrView.DocumentView.DataView);
        }

        /// <summary>
        /// Export is allowed under the same condition as saving the view under a new name.
        /// </summary>
        private bool CanDocumentExport(object objParam)
        {
            if (DocumentCurrent is not { } tmpDocCurrent) { return false; }
            if (tmpDocCurrent.IsProcessing) { return false; }

            return tmpDocCurrent.Document_CanSaveViewAs();
        }

        #endregion

        #region MVVM Methods - Document - Export Data - Excel

        private void ActionDocumentExportToExcel(object objParam)
        {
            // The parameter is read as a preview flag, defaulting to false when none is given.
            var tmpPreview = objParam.GetParameter(false);

            var tmpCurrent = DocumentCurrent;

            if (tmpCurrent != null)
            {
                tmpCurrent.Document_ExportExcel(tmpPreview);
            }
        }

        /// <summary>
        /// Adds a check that Excel is available for macro use on top of the checks used by the text
        /// export.
        /// </summary>
        private bool CanDocumentExportToExcel(object objParam)
        {
            if (DocumentCurrent is not { } tmpDocCurrent) { return false; }
            if (tmpDocCurrent.IsProcessing) { return false; }
            if (!ExcelMacro.IsAvailable()) { return false; }

            return tmpDocCurrent.Document_CanSaveViewAs();
        }

        #endregion

        #region MVVM Methods - Data Profile Edit

        /// <summary>
        /// The editor receives the service's profile collection plus two callbacks: one to store
        /// the edited profiles and one to show file extensions.
        /// </summary>
        private void ActionDataProfilesEdit(object objParam)
        {
            var tmpDataEditResourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            var tmpParameters = new DataProfileEditParams(tmpDataEditResourceService.DataProfiles, _SaveProfiles, _SaveShowSetExtentions);

            // The sub panel is closed before the inline editor is shown; the commands editor below
            // does the same.
            SubPanelType = SubPanelType.None;

            ViewManager.ShowViewInline<WindowEditDataProfileModel>(this, re =>
            {
                re.Parameters = tmpParameters;
            });
        }

        /// <summary>
        /// Only the valid separator formats from the edited collection are copied into the
        /// service's collection.
        /// </summary>
        private void _SaveProfiles(DataProfileCollection seperatorFormats)
        {
            var tmpDataEditResourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            tmpDataEditResourceService.DataProfiles.SetFromCopy(seperatorFormats.ValidSeparatorFormats());
        }

        private void _SaveShowSetExtentions()
        {
            var tmpDataEditResourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            tmpDataEditResourceService.ShowFileExtensions();
        }

        private void ActionCommandsEdit(object objParam)
        {
            var tmpDataEditResourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            // A RoutedCommand parameter preselects that command in the editor; any other parameter
            // leaves Command null.
            var tmpParameters = new CommandEditParams(this)
            {
                Command       = objParam is RoutedCommand tmpRoutedCommand ? tmpRoutedCommand : null,
                CleanerCommands = tmpDataEditResourceService.CleanerCommands
            };

            SubPanelType = SubPanelType.None;

            // The dialog result is not used; changes go through the parameters object.
            ViewManager.ShowViewInline<WindowEditCommandsModel>(this, re =>
            {
                re.Parameters = tmpParameters;
            }).GetValueOrDefault();
        }
        #endregion

        #region MVVM Methods - Help - About

        /// <summary>
        /// Builds the usage text shown for command-line switches, with the executable name
        /// upper-cased in the syntax line.
        /// </summary>
        private void ActionShowCommandLineParameters(object objParam)
        {
            var tmpSBMessage = new StringBuilder();

            tmpSBMessage.Append("'");
            tmpSBMessage.Append(this.AppEnvironment.ProductName);
            tmpSBMessage.AppendLine("' usage:");
            tmpSBMessage.AppendLine();
            tmpSBMessage.Append(this.AppEnvironment.ExeName.ToUpper());
            tmpSBMessage.Append(" files [/FO:char] [/FC:char] [/FS:char] [/HEAD:yes|no] [/ENC:encoding]");
            tmpSBMessage.AppendLine();
            tmpSBMessage.AppendLine("  files\t\t\tThe list of CSV files to open.");
            tmpSBMessage.AppendLine("  /FO:char\t\tAn optional character to use to signal the open of a field");
            tmpSBMessage.AppendLine("  /FC:char\t\tAn optional character to use to signal the close of a field");
            tmpSBMessage.AppendLine("  /FS:char\t\tAn optional character to use as a field separator");
            tmpSBMessage.AppendLine("  /HEAD:yes|no\t\tAn optional switch to indicate whether the first row is a header row or not");
            tmpSBMessage.AppendLine("  /ENC:encoding\tAn optional parameter containing name of the text encoding to use, as follows:");
            tmpSBMessage.AppendLine("  \tASCII");
            tmpSBMessage.AppendLine("  \tANSI or CP-1252");
            tmpSBMessage.AppendLine("  \tUTF-8");
            tmpSBMessage.AppendLine("  \tUTF-7");
            tmpSBMessage.AppendLine("  \tUTF-16LE");
            tmpSBMessage.AppendLine("  \tUTF-16 or UTF-16BE");
            tmpSBMessage.AppendLine("  \tUTF-32LE");
            tmpSBMessage.AppendLine("  \tUTF-32 or UTF-32BE");

            var tmpAbout = new MsgShowMessage
            {
                IconType = MessageIconType.Information,
                Name     = this.AppEnvironment.ProductName + " Command Line Parameters",
                Message  = tmpSBMessage.ToString()

            };

            // Sent through the application mediator to a single receiver, as an information
            // message titled with the product name.
            ApplicationInstance.Current.Mediator.SendOne(this, tmpAbout);
        }

        private void ActionShowOptions(object objParam) { Options_Show(); }
        private bool CanShowOptions(object objParam) { return true; }

        private void ActionShowAbout(object objParam)
        {
            this.SendMessageBubbleOne(new MsgShowAbout(), true);
        }

        private void ActionCheckLicense(object objParam)
        {
            this.SendMessageBubbleOne(new MsgShowCheckLicense(true), true);
        }

        /// <summary>
        /// Enabled only when the application has full licenses.
        /// </summary>
        private bool CanCheckLicense(object objParam)
        {
            return this.AppLicenses.Licenses.HaveFullLicenses();
        }

        private void ActionCheckNetwork(object objParam)
        {
            this.SendMessageBubbleOne(new MsgShowCheckNetwork(true), true);
        }

        private bool CanCheckNetwork(object objParam)
        {
            return true;
        }

        /// <summary>
        /// Runs a version check. A handled message with Success true marks the update for install
        /// on close and then closes all windows. A false or null Success shows the update view
        /// instead. If the message is not handled, nothing further happens.
        /// </summary>
        private void ActionCheckVersion(object objParam)
        {
            var tmpCheckVersion = new MsgShowCheckVersion();

            if (this.SendMessageBubbleOne(tmpCheckVersion, true))
            {
                if (tmpCheckVersion.Success.GetValueOrDefault())
                {
                    var tmpService = ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>();

                    // The install flag is set before the windows are closed, and it is set even
                    // when the window manager service cannot be located.
                    _appUpdateService.InstallOnClose = true;

                    tmpService?.CloseAllWindows();
                }
                else
                {
                    _appUpdateService.ShowUpdate();
                }
            }
        }

        private void ActionManageLicenses(object objParam)
        {
            this.SendMessageBubbleOne(new MsgShowManageLicenses(), true);
        }

        #endregion

        #region MVVM Methods - Debug

        private void ActionDebugWindow(object objParam)
        {
        }

        /// <summary>
        /// The property pattern is true only when a current document exists and it is not
        /// processing.
        /// </summary>
        private bool CanDebugWindow(object objParam) { return DocumentCurrent is { IsProcessing: false }; }

        #endregion

#region MVVM Methods - Layout - Goto

        /// <summary>
        /// Deferred to the dispatcher at Loaded priority so the panel check runs after pending
        /// loading work. The row/column area is activated only if the view layout panel is the sub
        /// panel at that time.
        /// </summary>
        private void ViewLayout_ActivateGoto()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                if (SubPanelCurrent is PanelViewLayoutModel) { WelmeLio.Core.MVVM.EntityRelationship.Helper.ModelHelper.SendMessageScopeOne(this, new MsgActivateArea(ActivationArea.RowColumn)); }
            }));
        }

#endregion

#region View Methods - Shortcut Page Per Row

        /// <summary>
        /// Hands the page-per-row window the shared _pagePerRowParameters object; the wizard setter
        /// below assigns the same field, so both entry points work on the same settings.
        /// </summary>
        private void PagePerRow_SetParameters(WindowPagePerRowModel re)
        {
            re.Parameters = _pagePerRowParameters;
        }

#endregion

#region View Methods - Shortcut Wizard

        /// <summary>
        /// Same field as PagePerRow_SetParameters, so values set through the wizard are also seen
        /// by the shortcut window.
        /// </summary>
        private void Wizard_SetPagePerRowParameters(WindowPagePerRowModel re)
        {
            re.Parameters = _pagePerRowParameters;
        }

#endregion


    }
}
