/*
 * Side-panel view model that lists the cleaning rules that changed one selected preview cell,
 * split into rules on its column, its row and the cell itself. A caller assigns JobRules and the
 * open cleaner handles, then calls SetCell with the preview table and the cell's column and row.
 * SetCell reads the operator IDs that the table's change monitor recorded at each level and adds
 * the matching operators from every cleaner to three bound collections. ClearCell empties those
 * collections. The status message either tells the user how to pick a cell or says that no rule
 * touched it.
 */
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.WPFGUI.Model.Helper;
using DataStream.Engine.Job;
using DataStream.WPFGUI.WindowViewModel.Preview.Interface;
using DataStream.WPFGUI.WindowViewModel.Preview.Model;
using DataStream.WPFGUI.WindowViewModel.Preview.PreviewStore;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataStream.WPFGUI.WindowViewModel.Preview.PanelSide;

/// <summary>
/// Defines a view-model representation of a side panel for a table viewer.
/// </summary>
public class PanelCellChangesModel : BaseComponentViewModel, ISidePanelCellChanges
{
    #region Fields

    private JobRules _jobRules;
    private OpenCleanerHandle[] _cleanerHandles;
    private readonly BoundCollection<CellChange> _viewOperationColumnRules;
    private readonly BoundCollection<CellChange> _viewOperationRowRules;
    private readonly BoundCollection<CellChange> _viewOperationCellRules;
    private string _statusMessageCellPreview = string.Empty;

    #endregion

    #region Constructors

    /// <inheritdoc/>
    public PanelCellChangesModel(ZoneBase modelZone) : base(modelZone)
    {
        // The three collections are created once and afterwards are only appended to or cleared,
        // so bindings to the exposed properties stay attached to the same instances.
        _viewOperationColumnRules = [];
        _viewOperationRowRules = [];
        _viewOperationCellRules = [];
    }

    #endregion

    #region BaseComponentViewModel

    /// <inheritdoc/>
    protected override void DisposeObject()
    {
        // Releasing both inputs through their setters raises change notifications while the view
        // model is disposed.
        JobRules = null;
        CleanerHandles = null;
        base.DisposeObject();
    }

    /// <inheritdoc/>
    protected override void OnZoneChanging()
    {
        var currentZone = Zone;

        base.OnZoneChanging();
    }

    /// <inheritdoc/>
    protected override void OnZoneChanged()
    {
        var currentZone = Zone;

        base.OnZoneChanged();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the job rules - Rule sets that will be used to clean and manipulate the source data.
    /// </summary>
    /// Template: Class Property
    public JobRules JobRules
    {
        get => _jobRules;
        set
        {
            if (!Equals(_jobRules, value))
            {
                var oldValue = _jobRules;

                _jobRules = value;

                var newValue = _jobRules;
                
                this.RaisePropertyChanged(nameof(JobRules));
            }
        }
    }

    /// <summary>
    /// Gets or sets the Data cleaner that is used to filter and clean data as it comes in from multiple sources.
    /// </summary>
    /// Template: Class Property
    public OpenCleanerHandle[] CleanerHandles
    {
        get => _cleanerHandles;
        set
        {
            if (!Equals(_cleanerHandles, value))
            {
                var oldValue = _cleanerHandles;

                _cleanerHandles = value;

                var newValue = _cleanerHandles;
                
                this.RaisePropertyChanged(nameof(CleanerHandles));
            }
        }
    }

    public BoundCollection<CellChange> ViewOperationColumnRules => _viewOperationColumnRules;
    public BoundCollection<CellChange> ViewOperationRowRules => _viewOperationRowRules;
    public BoundCollection<CellChange> ViewOperationCellRules => _viewOperationCellRules;

    /// <summary>
    /// True when the status message is not empty. It is recomputed on every read.
    /// </summary>
    public InvertableBool HaveStatusMessageCellPreview => (InvertableBool)!string.IsNullOrEmpty(_statusMessageCellPreview);
    public string StatusMessageCellPreview
    {
        get => _statusMessageCellPreview;
        set
        {
            // Null is stored as an empty string. HaveStatusMessageCellPreview is announced only
            // when the message moves between empty and non-empty, so changing "a" to "b" raises
            // nothing for it.
            var oldLength = _statusMessageCellPreview.Length;
            value ??= string.Empty;
            if (SetAndNotify(ref _statusMessageCellPreview, value))
            {
                if ((oldLength != 0 && _statusMessageCellPreview.Length == 0) || (oldLength == 0 && _statusMessageCellPreview.Length != 0))
                {
                    this.RaisePropertyChanged(nameof(HaveStatusMessageCellPreview));
                }
            }
        }
    }

    #endregion

    #region Implementation Methods

    /// <summary>
    /// Returns false without touching the collections when any argument or CleanerHandles is null.
    /// Otherwise it only appends and never clears, so the total below includes entries left by
    /// earlier calls unless ClearCell ran first.
    /// </summary>
    public bool SetCell(PreviewTable previewTable, IDataColumn column, IDataRow row)
    {
        if (previewTable is not null && column is not null && row is not null && CleanerHandles is not null)
        {
            for (var i = 0; i < _cleanerHandles.Length; i++)
            {
                var cleanerHandle = _cleanerHandles[i];
                var cleaner = cleanerHandle.DataCleaner;

                // Find if the current cleaner reference matches one in the cleaners collection
                var cleanerReference = _jobRules.CleanerReferences.FirstOrDefault(cref => OpenCleanerHelper.Matches(cleanerHandle, cref));

                // Apply column rule changes
                var opIds = previewTable.Monitor.GetColumnChange(column);
                // A null result means the monitor recorded no change for this column. Otherwise
                // only this cleaner's column operators whose ID is in the list are added, each
                // tagged with the reference found above, which is the default when no reference
                // matches.
                if (opIds is not null)
                {
                    _viewOperationColumnRules.AddRange(
                        cleaner.ColumnOperators
                            .Where(op => opIds.Contains(op.ID))
                            .Select(op => new CellChange { Rule = op, Reference = cleanerReference }));
                }

                // Apply row rule changes
                opIds = previewTable.Monitor.GetRowChange(row);
                // The row and cell levels follow the same pattern, using row or cell operators and
                // monitor entries keyed by row, or by column and row.
                if (opIds is not null)
                {
                    _viewOperationRowRules.AddRange(
                        cleaner.RowOperators
                            .Where(op => opIds.Contains(op.ID))
                            .Select(op => new CellChange { Rule = op, Reference = cleanerReference }));
                }

                // Apply cell rule changes
                opIds = previewTable.Monitor.GetCellChange(column, row);
                if (opIds is not null)
                {
                    _viewOperationCellRules.AddRange(
                        cleaner.CellOperators
                            .Where(op => opIds.Contains(op.ID))
                            .Select(op => new CellChange { Rule = op, Reference = cleanerReference }));
                }
            }

            // Only a zero total sets the status message. Any other total leaves the current
            // message as it is.
            var total = ViewOperationColumnRules.Count + ViewOperationRowRules.Count + ViewOperationCellRules.Count;

            if (total == 0)
                StatusMessageCellPreview = "No rules changed this cell";

            return total > 0;
        }

        return false;
    }

    /// <summary>
    /// Empties the three rule lists and leaves the status message unchanged.
    /// </summary>
    public void ClearCell()
    {
        ViewOperationColumnRules.Clear();
        ViewOperationRowRules.Clear();
        ViewOperationCellRules.Clear();
    }

    /// <summary>
    /// A null or empty message clears the status, which also turns HaveStatusMessageCellPreview
    /// false. Any other text is placed on a tab-indented line under a heading line.
    /// </summary>
    public void UpdateMessage(string cellMessage)
    {
        if (string.IsNullOrEmpty(cellMessage))
        {
            StatusMessageCellPreview = string.Empty;
        }
        else
        {
            StatusMessageCellPreview = "To show which rules changed a cell:\n\t" + cellMessage;
        }
    }

    #endregion
}
