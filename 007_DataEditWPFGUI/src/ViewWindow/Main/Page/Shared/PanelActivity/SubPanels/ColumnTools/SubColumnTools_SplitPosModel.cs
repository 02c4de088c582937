/*
 * Backs a split-column panel that cuts one source column into output columns at character
 * positions. The constructor binds an index-based column picker and the source-column list to the
 * document's columns and preselects the first source column. Each selected picker entry supplies a
 * target column, a new name, and start and end positions, which PANEL_ActionExecute turns into one
 * ColumnSplitPosition inside a CmdActionColumnSplitPos. PANEL_CanExecute requires a page that can
 * execute, a source column and at least one entry. OnBackgroundUpdate and DisposeObject manage the
 * same two collections as the character split panel.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectIndex;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
{
    public class SubColumnTools_SplitPosModel : BasePanelActivitySubModel
    {
        private readonly IColumnCollection? _sourceColumns;

        private readonly ColumnItemCollection? _sourceColumnView;

        private readonly ColumnSelectIndexControlModel _columnSelectCreate = new ColumnSelectIndexControlModel();

        private ColumnItem? _columnSource;

        public SubColumnTools_SplitPosModel(IActivityPanel parentPanel)
            : base(parentPanel)
        {
            SettingsLoad();

            // Null when the grid or document view is missing; both collections then get no source
            // columns.
            _sourceColumns = GridView?.DocumentView?.DataView.Columns;

            _columnSelectCreate.SourceColumns = _sourceColumns;
            _columnSelectCreate.SelectedTitle = "Split Output Columns";
            _columnSelectCreate.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;

            _sourceColumnView = new ColumnItemCollection(true)
            {
                SourceColumns = _sourceColumns,
            };

            // With no columns, ColumnSource stays null, which keeps the panel from executing.
            if (_sourceColumnView.Count > 0)
            {
                ColumnSource = _sourceColumnView[0];
            }
        }

        protected override void DisposeObject()
        {

            // Undo the constructor's wiring: remove the handler and clear both SourceColumns
            // links.
            _columnSelectCreate.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectCreate.SourceColumns = null;

            _sourceColumnView!.SourceColumns = null;

            base.DisposeObject();
        }

        public override string Title => "Split Column";

        public ColumnSelectIndexControlModel ColumnsSelect => _columnSelectCreate;

        public ColumnItemCollection? ColumnsView => _sourceColumnView;

        public ColumnItem? ColumnSource
        {
            get => _columnSource;
            set => SetAndNotify(ref _columnSource, value);
        }

        protected override void PANEL_ActionExecute(object objParam)
        {
            IPageData? docPage = DocumentPage;

            // _columnSource is used without a null check; PANEL_CanExecute returns false while it
            // is null. Entries keep picker order, so two selected entries give a two-element
            // SplitPositions array.
            var cmd = new CmdActionColumnSplitPos()
            {
                SplitColumn = _columnSource!.Column,
                SplitPositions = _columnSelectCreate.ViewColumnsSelected.Select(item =>
                {
                    return new Engine.Actions.Model.ColumnSplitPosition()
                    {
                        TargetColumn = item.Model.CreateColumn,
                        TargetName = item.Model.NewName,
                        StartPosition = item.Model.StartPositionIndex,
                        EndPosition = item.Model.EndPositionIndex,
                    };
                }).ToArray(),
            };

            if (docPage == null) return;

            // Unlike the character split, no column descriptions are passed here; each name
            // travels inside its ColumnSplitPosition.
            docPage.StartCommandAction(cmd, null);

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

            // One selected entry is enough, since each entry defines its own output column.
            if (_columnSelectCreate.ViewColumnsSelected.Count <= 0)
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
            // true holds updates on both collections while the panel is in the background; false
            // releases them.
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
            return null;

        }

        private void SettingsLoad()
        {

        }

        private void SettingsSave()
        {
        }
    }
}
