using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.Interface.DragDrop;


using WelmeLio.Core.Architecture.EntityRelationship;

using WelmeLio.ApplicationCore.WPF.ViewModel;





using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Params;
using DataEdit.WPFGUI.Contract;
using DataEdit.Engine.Actions.Direct.Edit;
using System.Windows.Controls;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Helper;
using DataEdit.Engine.Actions.Model;
using WelmeLio.Core.MVVM.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using DataEdit.Engine.Actions.Direct.GridView;
using DataEdit.WPFGUI.Helper;
using DataEdit.Engine.Actions.Direct.EditColumn;


namespace DataEdit.WPFGUI.ViewWindow.Main
{
    public abstract partial class WindowMainBaseModel
    {
        #region ACTION COLUMN
        #region CommandColumnsUpdateSchema - UPDATE
        /// <summary>
        /// Gets the command update schema.
        /// </summary>
        /// <value>The command update schema.</value>
        public System.Windows.Input.ICommand CommandColumnsUpdateSchema
        {
            // Each command below is created on first read and cached in its field, so a binding
            // always gets the same RelayCommand instance; each pairs an ActionX handler with the
            // ActionCanX check that sets whether it is enabled.
            get { return _cmdColumnsUpdateSchema ?? (_cmdColumnsUpdateSchema = new RelayCommand(ActionColumnsUpdateSchema, ActionCanColumnsUpdateSchema)); }
        }
        #endregion

        #region CommandColumnRename - RENAME
        /// <summary>
        /// Gets the command rename column.
        /// </summary>
        /// <value>The command rename column.</value>
        public System.Windows.Input.ICommand CommandColumnRename
        {
            get { return _cmdColumnRename ?? (_cmdColumnRename = new RelayCommand(ActionColumnRename, ActionCanColumnRename)); }
        }
        #endregion

        #region CommandColumnsMove - MOVE RELATIVE
        /// <summary>
        /// Gets the command columns move.
        /// </summary>
        /// <value>The command columns move.</value>
        public System.Windows.Input.ICommand CommandColumnsMove
        {
            get { return _cmdColumnsMove ?? (_cmdColumnsMove = new RelayCommand(ActionColumnsMove, ActionCanColumnsMove)); }
        }
        #endregion

        #region CommandColumnsAdd
        /// <summary>
        /// Gets the command add column.
        /// </summary>
        /// <value>The command add column.</value>
        public System.Windows.Input.ICommand CommandColumnsAdd
        {
            get { return _cmdColumnsAdd ?? (_cmdColumnsAdd = new RelayCommand(ActionColumnsAdd, ActionCanColumnsAdd)); }
        }
        #endregion

        #region CommandColumnsDuplicate
        /// <summary>
        /// Gets the command duplicate column.
        /// </summary>
        /// <value>The command duplicate column.</value>
        public System.Windows.Input.ICommand CommandColumnsDuplicate
        {
            get { return _cmdColumnsDuplicate ?? (_cmdColumnsDuplicate = new RelayCommand(ActionColumnsDuplicate, ActionCanColumnsDuplicate)); }
        }
        #endregion

        #region CommandColumnsDelete
        /// <summary>
        /// Gets the command delete column.
        /// </summary>
        /// <value>The command delete column.</value>
        public System.Windows.Input.ICommand CommandColumnsDelete
        {
            get { return _cmdColumnsDelete ?? (_cmdColumnsDelete = new RelayCommand(ActionColumnsDelete, ActionCanColumnsDelete)); }
        }
        #endregion

        #region CommandColumnsDeleteEmpty
        /// <summary>
        /// Gets the command delete empty columns.
        /// </summary>
        /// <value>The command delete empty columns.</value>
        public System.Windows.Input.ICommand CommandColumnsDeleteEmpty
        {
            get { return _cmdColumnsDeleteEmpty ?? (_cmdColumnsDeleteEmpty = new RelayCommand(ActionColumnsDeleteEmpty, ActionCanColumnsDeleteEmpty)); }
        }
        #endregion
        #endregion
        #region ACTION ROW
        #region CommandRowAddConstruct
        /// <summary>
        /// Gets the command row add construct.
        /// </summary>
        /// <value>The command row add construct.</value>
        public System.Windows.Input.ICommand CommandRowAddConstruct
        {
            get { return _cmdRowAddConstruct ?? (_cmdRowAddConstruct = new RelayCommand(ActionRowAddConstruct, ActionCanRowAddConstruct)); }
        }
        #endregion

        #region CommandRowAddConstructFirst
        /// <summary>
        /// Gets the command row add construct first.
        /// </summary>
        /// <value>The command row add construct first.</value>
        public System.Windows.Input.ICommand CommandRowAddConstructFirst
        {
            get { return _cmdRowAddConstructFirst ?? (_cmdRowAddConstructFirst = new RelayCommand(ActionRowAddConstructFirst, ActionCanRowAddConstructFirst)); }
        }
        #endregion

        #region CommandRowRemove
        /// <summary>
        /// Gets the command row remove.
        /// </summary>
        /// <value>The command row remove.</value>
        public System.Windows.Input.ICommand CommandRowRemove
        {
            get { return _cmdRowRemove ?? (_cmdRowRemove = new RelayCommand(ActionRowRemove, ActionCanRowRemove)); }
        }
        #endregion

        #region CommandRowRemoveEmpty
        /// <summary>
        /// Gets the command row remove empty.
        /// </summary>
        /// <value>The command row remove empty.</value>
        public System.Windows.Input.ICommand CommandRowRemoveEmpty
        {
            get { return _cmdRowRemoveEmpty ?? (_cmdRowRemoveEmpty = new RelayCommand(ActionRowRemoveEmpty, ActionCanRowRemoveEmpty)); }
        }
        #endregion

        #region CommandRowRemoveDuplicate
        /// <summary>
        /// Gets the command row remove duplicate.
        /// </summary>
        /// <value>The command row remove duplicate.</value>
        public System.Windows.Input.ICommand CommandRowRemoveDuplicate
        {
            get { return _cmdRowRemoveDuplicate ?? (_cmdRowRemoveDuplicate = new RelayCommand(ActionRowRemoveDuplicate, ActionCanRowRemoveDuplicate)); }
        }
        #endregion

        #region CommandRowRemoveAll
        /// <summary>
        /// Gets the command row remove all.
        /// </summary>
        /// <value>The command row remove all.</value>
        public System.Windows.Input.ICommand CommandRowRemoveAll
        {
            get { return _cmdRowRemoveAll ?? (_cmdRowRemoveAll = new RelayCommand(ActionRowRemoveAll, ActionCanRowRemoveAll)); }
        }
        #endregion

        #region CommandRowFreeze
        /// <summary>
        /// Gets the command row freeze.
        /// </summary>
        /// <value>The command row freeze.</value>
        public System.Windows.Input.ICommand CommandRowFreeze
        {
            get { return _cmdRowFreeze ?? (_cmdRowFreeze = new RelayCommand(ActionRowFreeze, ActionCanRowFreeze)); }
        }
        #endregion

        #region CommandRowUnfreeze     
        /// <summary>
        /// Gets the command rows unfreeze.
        /// </summary>
        /// <value>The command rows unfreeze.</value>
        public System.Windows.Input.ICommand CommandRowsUnfreeze
        {
            get { return _cmdRowsUnfreeze ?? (_cmdRowsUnfreeze = new RelayCommand(ActionRowsUnfreeze, ActionCanRowsUnfreeze)); }
        }
        #endregion
        #region CommandRowsMove      
        /// <summary>
        /// Gets the command rows move.
        /// </summary>
        /// <value>The command rows move.</value>
        public System.Windows.Input.ICommand CommandRowsMove
        {
            get { return _cmdRowsMove ?? (_cmdRowsMove = new RelayCommand(ActionRowsMove, ActionCanRowsMove)); }
        }
        #endregion

        #region CommandRowsSort     
        /// <summary>
        /// Gets the command rows sort.
        /// </summary>
        /// <value>The command rows sort.</value>
        public System.Windows.Input.ICommand CommandRowsSort
        {
            get { return _cmdRowsSort ?? (_cmdRowsSort = new RelayCommand(ActionRowsSort, ActionCanRowsSort)); }
        }
        #endregion

        #region CommandRowsSortClear     
        /// <summary>
        /// Gets the command row sort clear.
        /// </summary>
        /// <value>The command row sort clear.</value>
        public System.Windows.Input.ICommand CommandRowsSortClear
        {
            get { return _cmdRowsSortClear ?? (_cmdRowsSortClear = new RelayCommand(ActionRowsSortClear, ActionCanRowsSortClear)); }
        }
        #endregion

        #region CommandShowPagePerRow
        /// <summary>
        /// Gets the command show page per row.
        /// </summary>
        /// <value>The command show page per row.</value>
        public System.Windows.Input.ICommand CommandShowPagePerRow
        {
            get { return _cmdShowPagePerRow ?? (_cmdShowPagePerRow = new RelayCommand(ActionShowPagePerRow, ActionCanShowPagePerRow)); }
        }
        #endregion
        #endregion
        #region ACTION CELLS
        #region CommandRowsAdd
        /// <summary>
        /// Gets the command rows add.
        /// </summary>
        /// <value>The command rows add.</value>
        public System.Windows.Input.ICommand CommandRowsAdd
        {
            get { return _cmdRowsAdd ?? (_cmdRowsAdd = new RelayCommand(ActionRowsAdd, ActionCanRowsAdd)); }
        }
        #endregion

        #region CommandRowsDuplicate
        /// <summary>
        /// Gets the command rows duplicate.
        /// </summary>
        /// <value>The command rows duplicate.</value>
        public System.Windows.Input.ICommand CommandRowsDuplicate
        {
            get { return _cmdRowsDuplicate ?? (_cmdRowsDuplicate = new RelayCommand(ActionRowsDuplicate, ActionCanRowsDuplicate)); }
        }
        #endregion

        #region CommandRowsDelete
        /// <summary>
        /// Gets the command rows delete.
        /// </summary>
        /// <value>The command rows delete.</value>
        public System.Windows.Input.ICommand CommandRowsDelete
        {
            get { return _cmdRowsDelete ?? (_cmdRowsDelete = new RelayCommand(ActionRowsDelete, ActionCanRowsDelete)); }
        }
        #endregion

        #region CommandMakeRowHeader     
        /// <summary>
        /// Gets the command make row header.
        /// </summary>
        /// <value>The command make row header.</value>
        public System.Windows.Input.ICommand CommandMakeRowHeader
        {
            get { return _cmdMakeRowHeader ?? (_cmdMakeRowHeader = new RelayCommand(ActionMakeRowHeader, ActionCanMakeRowHeader)); }
        }
        #endregion
        #region CommandMakeHeaderRow     
        /// <summary>
        /// Gets the command make header row.
        /// </summary>
        /// <value>The command make header row.</value>
        public System.Windows.Input.ICommand CommandMakeHeaderRow
        {
            get { return _cmdMakeHeaderRow ?? (_cmdMakeHeaderRow = new RelayCommand(ActionMakeHeaderRow, ActionCanMakeHeaderRow)); }
        }
        #endregion

        #region CommandRowsDeleteEmpty
        /// <summary>
        /// Gets the command rows delete empty.
        /// </summary>
        /// <value>The command rows delete empty.</value>
        public System.Windows.Input.ICommand CommandRowsDeleteEmpty
        {
            get { return _cmdRowsDeleteEmpty ?? (_cmdRowsDeleteEmpty = new RelayCommand(ActionRowsDeleteEmpty, ActionCanRowsDeleteEmpty)); }
        }
        #endregion

        #region CommandRowsDeleteDuplicate
        /// <summary>
        /// Gets the command rows delete duplicate.
        /// </summary>
        /// <value>The command rows delete duplicate.</value>
        public System.Windows.Input.ICommand CommandRowsDeleteDuplicate
        {
            get { return _cmdRowsDeleteDuplicate ?? (_cmdRowsDeleteDuplicate = new RelayCommand(ActionRowsDeleteDuplicate, ActionCanRowsDeleteDuplicate)); }
        }
        #endregion

        #region CommandRowsDeleteAll
        /// <summary>
        /// Gets the command rows delete all.
        /// </summary>
        /// <value>The command rows delete all.</value>
        public System.Windows.Input.ICommand CommandRowsDeleteAll
        {
            get { return _cmdRowsDeleteAll ?? (_cmdRowsDeleteAll = new RelayCommand(ActionRowsDeleteAll, ActionCanRowsDeleteAll)); }
        }
        #endregion

        #region CommandCellsEdit     
        /// <summary>
        /// Gets the command cells edit.
        /// </summary>
        /// <value>The command cells edit.</value>
        public System.Windows.Input.ICommand CommandCellsEdit
        {
            get { return _cmdCellsEdit ?? (_cmdCellsEdit = new RelayCommand(ActionCellsEdit, ActionCanCellsEdit)); }
        }
        #endregion

        #region CommandCellsClear
        /// <summary>
        /// Gets the command cells clear.
        /// </summary>
        /// <value>The command cells clear.</value>
        public System.Windows.Input.ICommand CommandCellsClear
        {
            get { return _cmdCellsClear ?? (_cmdCellsClear = new RelayCommand(ActionCellsClear, ActionCanCellsClear)); }
        }
        #endregion

        #region CommandCellsInsert
        /// <summary>
        /// Gets the command ActionCellsInsert.
        /// </summary>
        /// <value>The command cells insert.</value>
        public System.Windows.Input.ICommand CommandCellsInsert
        {
            get { return _cmdCellsInsert ?? (_cmdCellsInsert = new RelayCommand(ActionCellsInsert, ActionCanCellsInsert)); }
        }
        #endregion

        #region CommandCellsDelete
        /// <summary>
        /// Gets the command ActionCellsDelete.
        /// </summary>
        /// <value>The command cells delete.</value>
        public System.Windows.Input.ICommand CommandCellsDelete
        {
            get { return _cmdCellsDelete ?? (_cmdCellsDelete = new RelayCommand(ActionCellsDelete, ActionCanCellsDelete)); }
        }
        #endregion

        #region CommandCellsFillCopy
        /// <summary>
        /// Gets the command ActionCellsFillCopy.
        /// </summary>
        /// <value>The command cells fill copy.</value>
        public System.Windows.Input.ICommand CommandCellsFillCopy
        {
            get { return _cmdCellsFillCopy ?? (_cmdCellsFillCopy = new RelayCommand(ActionCellsFillCopy, ActionCanCellsFillCopy)); }
        }
        #endregion

        #region CommandCellFillEmpty
        /// <summary>
        /// Gets the command command cell fill empty.
        /// </summary>
        /// <value>The command cells fill empty.</value>
        public System.Windows.Input.ICommand CommandCellsFillEmpty
        {
            get { return _cmdCellsFillEmpty ?? (_cmdCellsFillEmpty = new RelayCommand(ActionCellsFillEmpty, ActionCanCellsFillEmpty)); }
        }
        #endregion

        #region CommandCellsRemoveDuplicate
        /// <summary>
        /// Gets the command command cell remove duplicate.
        /// </summary>
        /// <value>The command cells remove duplicate.</value>
        public System.Windows.Input.ICommand CommandCellsRemoveDuplicate
        {
            get { return _cmdCellsRemoveDuplicate ?? (_cmdCellsRemoveDuplicate = new RelayCommand(ActionCellsRemoveDuplicate, ActionCanCellsRemoveDuplicate)); }
        }
        #endregion

        #region CommandCellDuplicate
        #region CommandCellsDuplicateFrom
        /// <summary>
        /// Gets the command command cell duplicate from.
        /// </summary>
        /// <value>The command cells duplicate from.</value>
        public System.Windows.Input.ICommand CommandCellsDuplicateFrom
        {
            get { return _cmdCellsDuplicateFrom ?? (_cmdCellsDuplicateFrom = new RelayCommand(ActionCellsDuplicateFrom, ActionCanCellsDuplicateFrom)); }
        }
        #endregion

        #region CommandCellsDuplicateTo
        /// <summary>
        /// Gets the command command cell duplicate to.
        /// </summary>
        /// <value>The command cells duplicate to.</value>
        public System.Windows.Input.ICommand CommandCellsDuplicateTo
        {
            get { return _cmdCellsDuplicateTo ?? (_cmdCellsDuplicateTo = new RelayCommand(ActionCellsDuplicateTo, ActionCanCellsDuplicateTo)); }
        }
        #endregion
        #endregion

        #region CommandCellsShift
        /// <summary>
        /// Gets the command command cell shift.
        /// </summary>
        /// <value>The command cells shift.</value>
        public System.Windows.Input.ICommand CommandCellsShift
        {
            get { return _cmdCellsShift ?? (_cmdCellsShift = new RelayCommand(ActionCellsShift, ActionCanCellsShift)); }
        }
        #endregion

        #region CommandCellsRotate
        /// <summary>
        /// Gets the command command cell rotate.
        /// </summary>
        /// <value>The command cells rotate.</value>
        public System.Windows.Input.ICommand CommandCellsRotate
        {
            get { return _cmdCellsRotate ?? (_cmdCellsRotate = new RelayCommand(ActionCellsRotate, ActionCanCellsRotate)); }
        }
        #endregion

        #region CommandCellsMove
        #region CommandCellsMoveOver
        /// <summary>
        /// Gets the command command cell move over.
        /// </summary>
        /// <value>The command cells move over.</value>
        public System.Windows.Input.ICommand CommandCellsMoveOver
        {
            get { return _cmdCellsMoveOver ?? (_cmdCellsMoveOver = new RelayCommand(ActionCellsMoveOver, ActionCanCellsMoveOver)); }
        }
        #endregion

        #region CommandCellsMoveThrough
        /// <summary>
        /// Gets the command command cell move Through.
        /// </summary>
        /// <value>The command cells move through.</value>
        public System.Windows.Input.ICommand CommandCellsMoveThrough
        {
            get { return _cmdCellsMoveThrough ?? (_cmdCellsMoveThrough = new RelayCommand(ActionCellsMoveThrough, ActionCanCellsMoveThrough)); }
        }
        #endregion


        #endregion
        #region CommandSetLineHeightMode
        /// <summary>
        /// Gets the command command set line height mode.
        /// </summary>
        /// <value>The command set line height mode.</value>
        public System.Windows.Input.ICommand CommandSetLineHeightMode
        {
            get { return _cmdSetLineHeightMode ?? (_cmdSetLineHeightMode = new RelayCommand(ActionSetLineHeightMode, ActionCanSetLineHeightMode)); }
        }
        #endregion

        #region CommandZoom
        /// <summary>
        /// Gets the command zoom.
        /// </summary>
        /// <value>The command zoom.</value>
        public System.Windows.Input.ICommand CommandZoom
        {
            get { return _cmdZoom ?? (_cmdZoom = new RelayCommand(ActionZoom, ActionCanZoom)); }
        }
        #endregion

        #region CommandSelect
        /// <summary>
        /// Gets the command select.
        /// </summary>
        /// <value>The command select.</value>
        public System.Windows.Input.ICommand CommandSelect
        {
            get { return _cmdSelect ?? (_cmdSelect = new RelayCommand(ActionSelect, ActionCanSelect)); }
        }
        #endregion
        #endregion
        
        #region COMMAND EDIT
        #region CommandUndo
        /// <summary>
        /// Gets the command undo.
        /// </summary>
        /// <value>The command undo.</value>
        public System.Windows.Input.ICommand CommandUndo
        {
            // Undo and redo are bound to the same cached command pattern as the edit commands
            // above.
            get { return _cmdUndo ?? (_cmdUndo = new RelayCommand(ActionUndo, ActionCanUndo)); }
        }


        #endregion
        #region CommandRedo
        /// <summary>
        /// Gets the command redo.
        /// </summary>
        /// <value>The command redo.</value>
        public System.Windows.Input.ICommand CommandRedo
        {
            get { return _cmdRedo ?? (_cmdRedo = new RelayCommand(ActionRedo, ActionCanRedo)); }
        }
        #endregion

        #region ACTION CUT
        /// <summary>
        /// Performs the action cut.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionCut(object objParam)
        {
            // The document is read first, but the default clipboard profile is still looked up and
            // converted before the null check, so that lookup runs even when no document is open.
            IPageData docCurrent = DocumentCurrent;
            var defaultConfigVM = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles;
            DataProfile record = DataProfileHelper.FindClipboardDefault(defaultConfigVM);
            // The profile becomes the DefaultFormat of the cut command, so cut writes the
            // clipboard in the same default format as copy and copy column names.
            IConfiguration configDefault = record.ToConfiguration(true);
            // Only after the format is built does the method bail out when no document is open;
            // moving this check up would skip the profile lookup.
            if (docCurrent == null) return;
            docCurrent.ProcessCommandAction(new CmdActionCutView { DefaultFormat = configDefault }, objParam);
        }

        /// <summary>
        /// Determines whether this instance can action cut the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action cut the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanCut(object objParam)
        {
            // The context is null when no document is open; CanExecute receives that null and
            // decides the enabled state.
            return CmdActionCutView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ACTION COPY
        /// <summary>
        /// Performs the action copy.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionCopy(object objParam)
        {
            IPageData docCurrent = DocumentCurrent;
            var defaultConfigVM = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles;
            DataProfile record = DataProfileHelper.FindClipboardDefault(defaultConfigVM);
            // Same default clipboard profile as cut, so both commands produce the same format.
            IConfiguration configDefault = record.ToConfiguration(true);
            if (docCurrent == null) return;
            docCurrent.ProcessCommandAction(new CmdActionCopyView { DefaultFormat = configDefault }, objParam);
        }

        /// <summary>
        /// Determines whether this instance can action copy the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action copy the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanCopy(object objParam)
        {
            // A null context is passed through when no document is open, as for cut.
            return CmdActionCopyView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ActionCopyHTML
        /// <summary>
        /// Performs the action copy HTML.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionCopyHTML(object objParam)
        {
            IPageData docCurrent = DocumentCurrent;
            if (docCurrent == null) return;
            // The HTML format takes its font family and size from the document's main grid font,
            // so pasted HTML matches what the grid shows; text wrapping is always on. This needs a
            // document, so the null check comes before it.
            ConfigurationHTML configDefault = new ConfigurationHTML() { FontName = docCurrent.GridMainFontInfo.Family.Source, FontSize = docCurrent.GridMainFontInfo.Size, WrapText = true };

            docCurrent.ProcessCommandAction(new CmdActionCopyHTML() { DefaultFormat = configDefault }, objParam);
        }

        /// <summary>
        /// Determines whether this instance can action copy HTML.
        /// </summary>
        /// <returns><c>true</c> if this instance can action copy HTML the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanCopyHTML(object objParam)
        {
            return CmdActionCopyHTML.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ActionCopyMarkdown
        /// <summary>
        /// Performs the action copy markdown.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionCopyMarkdown(object objParam)
        {
            IPageData docCurrent = DocumentCurrent;
            if (docCurrent == null) return;
            // Markdown copy uses a configuration with no settings changed, and no user profile is
            // read.
            ConfigurationMarkdown configDefault = new ConfigurationMarkdown() { };
            docCurrent.ProcessCommandAction(new CmdActionCopyMarkdown() { DefaultFormat = configDefault }, objParam);
        }

        /// <summary>
        /// Determines whether this instance can action copy markdown.
        /// </summary>
        /// <returns><c>true</c> if this instance can action copy markdown the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanCopyMarkdown(object objParam)
        {
            return CmdActionCopyMarkdown.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ACTION COPY COLUMN
        #region ActionCopyColumnNames
        /// <summary>
        /// Performs the action copy column names.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionCopyColumnNames(object objParam)
        {
            IPageData docCurrent = DocumentCurrent;
            var defaultConfigVM = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles;
            DataProfile record = DataProfileHelper.FindClipboardDefault(defaultConfigVM);
            IConfiguration configDefault = record.ToConfiguration(true);
            // As for cut and copy, the null check follows the profile lookup.
            if (docCurrent == null) return;
            docCurrent.ProcessCommandAction(new CmdActionCopyColumnNamesView() { DefaultFormat = configDefault }, objParam);
        }

        /// <summary>
        /// Determines whether this instance can action copy column names.
        /// </summary>
        /// <returns><c>true</c> if this instance can action copy column names the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanCopyColumnNames(object objParam)
        {
            return CmdActionCopyColumnNamesView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ActionCopyColumnNameList
        /// <summary>
        /// Performs the action copy column name list.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionCopyColumnNameList(object objParam)
        {
            // Unlike ActionCopyColumnNames, no DefaultFormat is set here, so the command runs with
            // whatever format it carries by itself.
            DocumentCurrent?.ProcessCommandAction(new CmdActionCopyColumnNamesView() , objParam);
        }

        /// <summary>
        /// Determines whether this instance can action copy column name list.
        /// </summary>
        /// <returns><c>true</c> if this instance can action copy column name list the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanCopyColumnNameList(object objParam)
        {
            // Shares its guard with ActionCanCopyColumnNames; both commands are enabled or
            // disabled together.
            return CmdActionCopyColumnNamesView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion
        #endregion

        #region ACTION COPY DATA 
        #region ActionCopyOther
        /// <summary>
        /// Performs the action copy other.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionCopyOther(object objParam)
        {
            IPageData docCurrent = DocumentCurrent;
            // A DataProfile passed as the command parameter picks the copy format; without one,
            // the default clipboard profile is used.
            DataProfile record = objParam.GetParameter<DataProfile>(null);
            if (record == null) record = DataProfileHelper.FindClipboardDefault(ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles);
            IConfiguration configDefault = record.ToConfiguration(true);
            if (docCurrent == null) return;
            // objParam is still passed on unchanged, so the command also sees the profile object
            // it was built from.
            docCurrent.ProcessCommandAction(new CmdActionCopyView() { DefaultFormat = configDefault }, objParam);
        }

        /// <summary>
        /// Determines whether this instance can action copy other the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action copy other the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanCopyOther(object objParam)
        {
            return CmdActionCopyView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion
        #endregion

        #region ACTION PASTE
        /// <summary>
        /// Performs the action paste.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionPaste(object objParam)
        {
            IPageData docCurrent = DocumentCurrent;
            DataProfile record = objParam.GetParameter<DataProfile>(null);
            // The clipboard exchange options from user settings feed the paste command's
            // auto-detection, apart from the format profile.
            ExchangeOptionsCSV exchangeConfig = DataEdit.WPFGUI.Helper.SettingsHelper.FetchExchangeOptionsClipboard(AppFacilities.UserSettings);
            // A DataProfile passed as the parameter overrides the default clipboard profile, as in
            // ActionCopyOther.
            if (record == null) record = DataProfileHelper.FindClipboardDefault(ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles);
            IConfiguration configDefault = record.ToConfiguration(true);
            // Settings and profile are read before this check, so they are read even when no
            // document is open.
            if (docCurrent == null) return;
            docCurrent.ProcessCommandAction(new CmdActionPasteView() { DefaultFormat = configDefault, AutoDetectOptions = exchangeConfig }, objParam);
        }

        /// <summary>
        /// Determines whether this instance can action paste the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action paste the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanPaste(object objParam)
        {
            return CmdActionPasteView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ACTION DELETE
        /// <summary>
        /// Performs the action delete.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionDelete(object objParam)
        {
            // Does nothing when no document is open; the delete command reads its target from
            // objParam and the document context.
            DocumentCurrent?.ProcessCommandAction(new CmdActionDeleteView(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action delete the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action delete the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanDelete(object objParam)
        {
            return CmdActionDeleteView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion
        #endregion       
        
        #region ACTION COLUMN
        #region ActionColumnsShow

        /// <summary>
        /// Performs the action columns show, includes sub panel command.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsShow(object objParam)
        {
            // A true parameter first switches the sub panel to ViewLayout and stops there; only a
            // later call with ViewLayout already shown, or a call with a false or missing
            // parameter, toggles column visibility in the document.
            if (objParam.GetParameter<bool>(false) && SubPanelType != SubPanelType.ViewLayout) { SubPanelType = SubPanelType.ViewLayout; return; }
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnVisibleView(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action columns show the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action columns show the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsShow(object objParam)
        {
            // The third argument is passed as null to this CanExecute overload.
            return CmdActionColumnVisibleView.CanExecute(DocumentCurrent?.ActionContext, objParam, null);
        }
        #endregion

        #region ActionColumnsMoveView ... BlockPanelType.ColumnViewMove
        /// <summary>
        /// Performs the action columns move view, includes blockpanel command.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsMoveView(object objParam)
        {
            // Moving columns is blocked while the ViewLayout sub panel is open;
            // ActionCanColumnsMoveView makes the same check so the command shows as disabled.
            if (SubPanelType == SubPanelType.ViewLayout) return;
            IPageData docCurrent = DocumentCurrent;
            if (docCurrent == null) return;
            // A null parameter only opens the ColumnViewMove block panel and runs no move; a
            // parameter from that panel then performs the move.
            if (objParam == null) { docCurrent.BlockPanel = BlockPanelType.ColumnViewMove; return; }
            docCurrent?.ProcessCommandAction(new CmdActionColumnMoveView(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action columns move view the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action columns move view the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsMoveView(object objParam)
        {
            if (SubPanelType == SubPanelType.ViewLayout) return false;
            IPageData docCurrent = DocumentCurrent;
            if (docCurrent == null) return false;
            // With no parameter the command only opens the block panel, so it is enabled whenever
            // a document is open, without asking the move command.
            if (objParam == null) return true;
            return CmdActionColumnMoveView.CanExecute(docCurrent?.ActionContext, objParam, null);
        }
        #endregion

        #region ActionColumnFreeze
        /// <summary>
        /// Performs the action column freeze.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnFreeze(object objParam)
        {
            // Freezing is blocked while ViewLayout is shown, mirroring the guard below.
            if (SubPanelType == SubPanelType.ViewLayout) return;
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnFreezeView(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action column freeze the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action column freeze the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnFreeze(object objParam)
        {
            if (SubPanelType == SubPanelType.ViewLayout) return false;
            return CmdActionColumnFreezeView.CanExecute((DocumentCurrent?.ActionContext), objParam);
        }
        #endregion

        #region ActionColumnsUnfreeze
        /// <summary>
        /// Performs the action columns unfreeze.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsUnfreeze(object objParam)
        {
            // Unfreeze uses the same freeze command as ActionColumnFreeze; objParam decides the
            // effect, and unlike freeze there is no ViewLayout check.
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnFreezeView(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action columns unfreeze the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action columns unfreeze the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsUnfreeze(object objParam)
        {
            // Same guard as freeze, without the ViewLayout check.
            return CmdActionColumnFreezeView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ActionColumnsSort
        /// <summary>
        /// Performs the action columns sort.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsSort(object objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnSortView(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action columns sort the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action columns sort the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsSort(object objParam)
        {
            return CmdActionColumnSortView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion
        #region ActionColumnHideEmpty
        /// <summary>
        /// Performs the action column hide empty.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsViewHideEmpty(object objParam)
        {
            // Runs through StartCommandAction, not ProcessCommandAction like most commands here.
            DocumentCurrent?.StartCommandAction<CmdActionColumnsViewHideEmpty>(new CmdActionColumnsViewHideEmpty(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action column hide empty the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action column hide empty the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsViewHideEmpty(object objParam)
        {
            return CmdActionColumnsViewHideEmpty.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region ActionColumnsReset
        /// <summary>
        /// Performs the action column reset.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsReset(object objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsResetView(), objParam);
        }

        /// <summary>
        /// Determines whether this instance can action column reset the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action column reset the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsReset(object objParam)
        {
            return CmdActionColumnsResetView.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region CommandColumnsEditSchema
        /// <summary>
        /// Performs the action columns edit schema.
        /// WindowEditSchemaModel
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsEditSchema(object objParam)
        {
            IPageData docCurrent = DocumentCurrent;
            // Reads docCurrent.DataDocument with no null check, so this handler assumes a document
            // is open; its guard ActionCanColumnsEditSchema passes a possibly null context to
            // CmdActionColumnsUpdate.CanExecute and relies on that to refuse. The schema window
            // gets ActionColumnsEditSave as its callback, and the callback resolves
            // DocumentCurrent again when it runs, not the docCurrent captured here.
            SchemaEditParams parameters = new SchemaEditParams(docCurrent, ActionColumnsEditSave) { ColumnsSource = docCurrent.DataDocument.DocumentTable.Columns };
            ViewManager.ShowViewInline<WindowEditSchemaModel>(this, (re) => { re.Parameters = parameters; });
        }

        /// <summary>
        /// Actions the columns edit save.
        /// </summary>
        /// <returns><c>true</c>, if columns edit save was actioned, <c>false</c> otherwise.</returns>
        /// <param name="columnCollection">Column collection.</param>
        private bool ActionColumnsEditSave(System.Collections.Generic.List<ColumnSchemaEdit> columnCollection)
        {
            // The edited columns are applied through the active document's command pipeline with a
            // null parameter, so the schema update is routed like any other edit. If no document
            // is open by the time the schema window saves, nothing is applied but the method still
            // reports success.
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsUpdate() { NewColumns = columnCollection }, null);
            // Always returns true, whether or not a document took the update.
            return true;
        }


        /// <summary>
        /// Determines whether this instance can action columns edit schema the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action columns edit schema the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsEditSchema(object objParam)
        {
            return CmdActionColumnsUpdate.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion

        #region CommandColumnsDetectType
        /// <summary>
        /// Performs the action columns detect type.
        /// </summary>
        /// <param name="objParam">Object param.</param>
        private void ActionColumnsDetectType(object objParam)
        {
            // Detect type runs on the document's region, so the document is needed first; with
            // none open the call is skipped.
            IPageData docCurrent = DocumentCurrent;
            if (docCurrent != null)
                docCurrent.StartCommandAction<CmdActionColumnsDetectType>(new CmdActionColumnsDetectType() { Region = docCurrent.DataDocument.DocumentRegion }, objParam); 
        }

        /// <summary>
        /// Determines whether this instance can action columns detect type the specified objParam.
        /// </summary>
        /// <returns><c>true</c> if this instance can action columns detect type the specified objParam; otherwise, <c>false</c>.</returns>
        /// <param name="objParam">Object param.</param>
        private bool ActionCanColumnsDetectType(object objParam)
        {
            // A null context is passed to CanExecute when no document is open.
            return CmdActionColumnsDetectType.CanExecute(DocumentCurrent?.ActionContext, objParam);
        }
        #endregion
        #endregion
    }
}
