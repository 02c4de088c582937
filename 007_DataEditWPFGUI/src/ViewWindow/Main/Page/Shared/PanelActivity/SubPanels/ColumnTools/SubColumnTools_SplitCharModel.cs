/*
 * Backs a split-column panel that divides one source column's text into several output columns on
 * a chosen separator. The constructor loads saved options, binds both the output-column picker and
 * the source-column list to the document's columns, and preselects the first source column. Bound
 * properties hold the separator kind, its text, the direction and the skip-empty flag;
 * CreateSplitter turns the first two into a splitter object. PANEL_CanExecute gates the run, and
 * PANEL_ActionExecute packs the state into a CmdActionColumnSplitChar and starts it on the
 * document page. DisposeObject undoes the wiring made in the constructor.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Interface;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectCreate;
using DataEdit.WPFGUI.ViewWindow.Main.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Parsing.Splitter;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
{
    public class SubColumnTools_SplitCharModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// Columns of the grid's current data view; null when there is no grid view or document
        /// view. Both column collections below share this source.
        /// </summary>
        private readonly IColumnCollection? _sourceColumns;

        private readonly ColumnItemCollection? _sourceColumnView;

        /// <summary>
        /// Picker for the output columns; its selected items become the column descriptions passed
        /// with the split command.
        /// </summary>
        private readonly ColumnSelectCreateControlModel _columnSelectCreate = new ColumnSelectCreateControlModel();

        private ColumnItem? _columnSource;

        /// <summary>
        /// Display entries for every SeperatorTypeSplit value, built once in the constructor for
        /// the separator choice list.
        /// </summary>
        private readonly List<ListEntry<SeperatorTypeSplit>>? _seperatorTypes;

        private string _splitOnText = ",";

        /// <summary>
        /// Split direction; true means left to right. SettingsSave does not store it, so each new
        /// panel starts left to right.
        /// </summary>
        private bool _leftToRight = true;

        private SeperatorTypeSplit _splitOn;

        private bool _skipEmpty;

        public SubColumnTools_SplitCharModel(IActivityPanel parentPanel)
            : base(parentPanel)
        {
            // Runs before the rest of the setup and writes the fields directly, so the restored
            // values raise no change notifications.
            SettingsLoad();

            _sourceColumns = GridView?.DocumentView?.DataView.Columns;

            _columnSelectCreate.SourceColumns = _sourceColumns;
            _columnSelectCreate.SelectedTitle = "Split Output Columns";
            _columnSelectCreate.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;

            _sourceColumnView = new ColumnItemCollection(true)
            {
                SourceColumns = _sourceColumns,
            };

            _seperatorTypes = Enum<SeperatorTypeSplit>.GetDisplayList().ToList();

            // Preselect the first source column when the view has any; with no columns,
            // ColumnSource stays null and the panel cannot execute.
            if (_sourceColumnView.Count > 0)
            {
                ColumnSource = _sourceColumnView[0];
            }
        }

        protected override void DisposeObject()
        {
            // Detach the handler and clear both SourceColumns links set in the constructor, so
            // neither collection keeps the document's columns after disposal.
            _columnSelectCreate.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectCreate.SourceColumns = null;

            _sourceColumnView!.SourceColumns = null;

            base.DisposeObject();
        }

        public override string Title => "Split Column";

        public ColumnSelectCreateControlModel ColumnsSelect => _columnSelectCreate;

        public ColumnItemCollection? ColumnsView => _sourceColumnView;
        public IEnumerable<ListEntry<SeperatorTypeSplit>>? SeperatorTypes => _seperatorTypes;

        public ColumnItem? ColumnSource
        {
            get => _columnSource;
            set => SetAndNotify(ref _columnSource, value);
        }

        public SeperatorTypeSplit SplitOn
        {
            get => _splitOn;
            // Also raises a change for SplitOnTextEnbaled, which is derived from this value.
            set => SetAndNotify(ref _splitOn, value, () => SplitOn, () => SplitOnTextEnbaled);
        }

        public string SplitOnText
        {
            get => _splitOnText;
            set => SetAndNotify(ref _splitOnText, value);
        }

        /// <summary>
        /// The separator text only matters for Text and Regular_Expression; Tab and LineBreak use
        /// fixed separators in CreateSplitter.
        /// </summary>
        public bool SplitOnTextEnbaled => _splitOn == SeperatorTypeSplit.Text || _splitOn == SeperatorTypeSplit.Regular_Expression;

        public bool DirectionLeft
        {
            get => _leftToRight;
            set
            {
                // Acts only when the value actually changes. The picker's FirstOverFlow is set to
                // the opposite of the direction, so switching to right-to-left sets FirstOverFlow
                // to true. Both direction properties are notified because DirectionRight is
                // derived.
                if (SetAndNotify(ref _leftToRight, value, () => DirectionLeft, () => DirectionRight))
                {
                    _columnSelectCreate.FirstOverFlow = !_leftToRight;
                }
            }
        }

        public bool DirectionRight 
        { 
            get => !DirectionLeft; 
            set => DirectionLeft = !value;
        }

        public bool SkipEmpty
        {
            get => _skipEmpty;
            set => SetAndNotify(ref _skipEmpty, value);
        }

        protected override void PANEL_ActionExecute(object objParam)
        {
            IPageData? docPage = DocumentPage;

            // _columnSource is dereferenced without a check; PANEL_CanExecute returns false while
            // it is null. KeepToken is true only for the regular-expression separator.
            CmdActionColumnSplitChar actionData = new CmdActionColumnSplitChar()
            {
                SplitColumn = _columnSource!.Column,
                SplitOn = CreateSplitter(),
                LeftToRight = _leftToRight,
                SkipEmpty = _skipEmpty,
                KeepToken = _splitOn == SeperatorTypeSplit.Regular_Expression,
            };

            // One description per selected output column, in picker order, handed to
            // StartCommandAction together with the command.
            var argString = _columnSelectCreate.ViewColumnsSelected.Select(item =>
            {
                return item.Model.ColumnDesc;
            }).ToArray();

            // Without a document page, the built command is discarded and nothing runs.
            if (docPage == null) return;

            docPage.StartCommandAction(actionData, argString);
        }

        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
            {
                return false;
            }

            if (_columnSource == null)
            {
                return false;
            }

            // At least two output columns are required: with one selected this returns false, and
            // with two it goes on to the engine's own check.
            if (_columnSelectCreate.ViewColumnsSelected.Count <= 1)
            {
                return false;
            }

            return CmdActionColumnSplitChar.CanExecute(DocumentPage.ActionContext, objParam);
        }

        private void ViewColumnsSelected_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            
        }

        public override void OnBackgroundUpdate(bool active)
        {
            // true holds updates on both column collections while the panel is in the background;
            // false releases them.
            if (active)
            {
                _sourceColumnView?.UpdatesHold();
                _columnSelectCreate.UpdatesHold();
            }
            else
            {
                _sourceColumnView?.UpdatesRelease();
                _columnSelectCreate.UpdatesRelease();
            }
        }
        public override void SaveSettings()
        {
            SettingsSave();
        }

        public ISplitterToken? CreateSplitter()
        {
            // Maps the separator kind to a splitter. Text and Regular_Expression use SplitOnText,
            // Tab uses a tab string, and LineBreak needs no text. Any other value falls back to a
            // string splitter on SplitOnText.
            switch (_splitOn)
            {
                case SeperatorTypeSplit.Text:
                    return new StringSplitter(_splitOnText);
                case SeperatorTypeSplit.Regular_Expression:
                    return new RegexSplitter(_splitOnText);
                case SeperatorTypeSplit.Tab:
                    return new StringSplitter("\t");
                case SeperatorTypeSplit.LineBreak:
                    return new NewLineSplitter();
            }

            return new StringSplitter(_splitOnText);
        }

        private void SettingsLoad()
        {
            // Defaults when nothing is stored: Text separator, comma text, and skip-empty on.
            _splitOn = ViewSettings.GetValue<SeperatorTypeSplit>(nameof(SplitOn), SeperatorTypeSplit.Text);
            _splitOnText = ViewSettings.GetValue<string>(nameof(SplitOnText), ",");
            _skipEmpty = ViewSettings.GetValue<bool>(nameof(SkipEmpty), true);
        }

        private void SettingsSave()
        {
            // Keys are the property names, matching the ones SettingsLoad reads.
            ViewSettings[nameof(SplitOn)] = _splitOn;
            ViewSettings[nameof(SplitOnText)] = _splitOnText;
            ViewSettings[nameof(SkipEmpty)] = _skipEmpty;
        }
    }
}
