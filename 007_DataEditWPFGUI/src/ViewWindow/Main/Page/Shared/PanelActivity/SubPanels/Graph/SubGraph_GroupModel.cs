#region Using Directives

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System;
using System.Collections.Generic;
using System.Linq;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.SummaryFrame.Constant;
using DataEdit.Engine.SummaryFrame.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph.Interface;

#endregion

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph
  {
  /// <summary>
  ///   Contains the data selection UI logic for creating grouped presentation graphs.
  /// </summary>
  public class SubGraph_GroupModel : BasePanelActivityEmbeddedModel, IGraphDataSelection, IDisposable
    {
    #region Fields

    /// <summary>
    ///   Table columns available as graph sources.
    /// </summary>
    private readonly IColumnCollection _sourceColumns;

    /// <summary>
    ///   Column item projection bound by the graph data panel.
    /// </summary>
    private readonly ColumnItemCollection _sourceColumnView;

    /// <summary>
    ///   Text types offered for grouping.
    /// </summary>
    private readonly List<ListEntry<TextType>> _textTypes;

    /// <summary>
    ///   Date summary bands offered when grouping by date.
    /// </summary>
    private readonly List<ListEntry<BandDateTime>> _bandDateTimes;

    /// <summary>
    ///   Summary calculations compatible with the selected presentation column.
    /// </summary>
    private List<ListEntry<SummaryCalculation>> _summaryCalculations;

    /// <summary>
    ///   Column selected for grouping.
    /// </summary>
    private ColumnItem _columnGroup;

    /// <summary>
    ///   Text type selected for the grouping column.
    /// </summary>
    private TextType _textTypeGroup;

    /// <summary>
    ///   Date grouping band used when the grouping column is date based.
    /// </summary>
    private BandDateTime _bandGroupDate = BandDateTime.Day;

    /// <summary>
    ///   Numeric grouping band used when the grouping column is numeric.
    /// </summary>
    private decimal _bandGroupNumeric = 1;

    /// <summary>
    ///   Column selected for presentation.
    /// </summary>
    private ColumnItem _columnPresent;

    /// <summary>
    ///   Text type selected for the presentation column.
    /// </summary>
    private TextType _textTypePresent;

    /// <summary>
    ///   Aggregate calculation applied to the selected presentation column.
    /// </summary>
    private SummaryCalculation _summaryPresent;

    #endregion

    /// <summary>
    ///   Initialises a new instance of the <see cref="SubGraph_GroupModel" /> class.
    /// </summary>
    /// <param name="parentPanel">Parent activity panel that owns this data selection view model.</param>
    public SubGraph_GroupModel(IActivityPanel parentPanel) : base(parentPanel)
      {
      // The cast and the two null checks leave this null when there is no grid view or document
      // view; a grid view that is not an IDataPresenter makes the cast throw.
      _sourceColumns = ((IDataPresenter)GridView)?.DocumentView?.DataView.Columns;

      _sourceColumnView = new ColumnItemCollection(true)
        {
          SourceColumns = _sourceColumns
        };

      _textTypes = Enum<TextType>.GetDisplayList().ToList();
      _bandDateTimes = Enum<BandDateTime>.GetDisplayList().ToList();
      // With no columns both selections stay null, and the request then carries null columns.
      if (_sourceColumnView.Count > 0)
        {
        // Both selections start on the first column; Initialise may replace them with the choices
        // stored for the view.
        ColumnGroup = _sourceColumnView[0];
        ColumnPresent = _sourceColumnView[0];
        }

      EnvironmentHelper.InDesignMode();
      }

    /// <inheritdoc />
    protected override void DisposeObject()
      {
      // Selections are written to the view's exchange bag before the column source is detached and
      // the base is disposed, so reopening the view restores them.
      ExchangeSave();
      // Detaches the projection from the table columns.
      _sourceColumnView.SourceColumns = null;
      EnvironmentHelper.InDesignMode();
      base.DisposeObject();
      }

    /// <summary>
    ///   Gets the column collection used by grouping and presentation column controls.
    /// </summary>
    public ColumnItemCollection ColumnsView => _sourceColumnView;

    /// <summary>
    ///   Gets the available text types.
    /// </summary>
    public IEnumerable<ListEntry<TextType>> TextTypes => _textTypes;

    /// <summary>
    ///   Gets the available date bands.
    /// </summary>
    public IEnumerable<ListEntry<BandDateTime>> BandDateTimes => _bandDateTimes;

    /// <summary>
    ///   Gets the summary calculations compatible with the selected presentation type.
    /// </summary>
    public IEnumerable<ListEntry<SummaryCalculation>> SummaryCalculations
      {
      get
        {
        // The list is built on first read and rebuilt when TypePresent changes.
        if (_summaryCalculations is null)
          {
          // No change is raised here because the binding is already reading the value.
          ResetSummaryCalculations(false);
          }

        return _summaryCalculations;
        }
      }

    /// <summary>
    ///   Gets or sets the column selected for grouping.
    /// </summary>
    public ColumnItem ColumnGroup
      {
      get => _columnGroup;
      set
        {
        // Null is ignored, so a stored column ID with no match in FindEntry keeps the current
        // choice, the first column by default.
        if (value is null)
          {
          return;
          }

        SetAndNotify(ref _columnGroup, value);
        }
      }

    /// <summary>
    ///   Gets or sets the text type selected for the grouping column.
    /// </summary>
    public TextType TypeGroup
      {
      get => _textTypeGroup;
      set
        {
        // ShowBand, ShowDateBand and ShowNumericBand are derived from this type, so bound band
        // controls must be told when it changes.
        if (SetAndNotify(ref _textTypeGroup, value))
          {
          RaisePropertyChanged(nameof(ShowBand));
          RaisePropertyChanged(nameof(ShowDateBand));
          RaisePropertyChanged(nameof(ShowNumericBand));
          }
        }
      }

    /// <summary>
    ///   Gets or sets the date group band.
    /// </summary>
    public BandDateTime BandGroupDate
      {
      get => _bandGroupDate;
      set => SetAndNotify(ref _bandGroupDate, value);
      }

    /// <summary>
    ///   Gets or sets the numeric group band.
    /// </summary>
    public decimal BandGroupNumeric
      {
      get => _bandGroupNumeric;
      set => SetAndNotify(ref _bandGroupNumeric, value);
      }

    /// <summary>
    ///   Gets a value indicating whether the grouping column supports band controls.
    /// </summary>
    public bool ShowBand => CalculationHelper.IsDate(_textTypeGroup) || CalculationHelper.IsNumeric(_textTypeGroup);

    /// <summary>
    ///   Gets a value indicating whether the grouping column is date based.
    /// </summary>
    public bool ShowDateBand => CalculationHelper.IsDate(_textTypeGroup);

    /// <summary>
    ///   Gets a value indicating whether the grouping column is numeric.
    /// </summary>
    public bool ShowNumericBand => CalculationHelper.IsNumeric(_textTypeGroup);

    /// <summary>
    ///   Gets or sets the column selected for presentation.
    /// </summary>
    public ColumnItem ColumnPresent
      {
      get => _columnPresent;
      set
        {
        if (value is null)
          {
          return;
          }

        SetAndNotify(ref _columnPresent, value);
        }
      }

    /// <summary>
    ///   Gets or sets the text type selected for the presentation column.
    /// </summary>
    public TextType TypePresent
      {
      get => _textTypePresent;
      set
        {
        if (SetAndNotify(ref _textTypePresent, value))
          {
          // The current summary is checked against the new type before the offered list is
          // rebuilt, so the selection is settled before controls rebind to the new list.
          SummaryPresent = CalculationHelper.CheckSummary(SummaryPresent, _textTypePresent);
          ResetSummaryCalculations(true);
          }
        }
      }

    /// <summary>
    ///   Gets or sets the summary calculation used for the presentation value.
    /// </summary>
    public SummaryCalculation SummaryPresent
      {
      get => _summaryPresent;
      set => SetAndNotify(ref _summaryPresent, value);
      }

    /// <summary>
    ///   Gets the selected grouping type as the graph X-axis type.
    /// </summary>
    public TextType XAxisType => _textTypeGroup;

    /// <summary>
    ///   Gets the selected presentation type as the graph Y-axis type.
    /// </summary>
    public TextType YAxisType => _textTypePresent;

    /// <summary>
    ///   Loads the current document exchange values into the selection controls.
    /// </summary>
    public void Initialise()
      {
      ExchangeLoad();
      }

    /// <summary>
    ///   Creates a graph calculation request from the selected grouping and presentation controls.
    /// </summary>
    /// <returns>The graph calculation parameters.</returns>
    public GraphCalculateParams MakeActionParameters()
      {
      // Whenever the group type is date or numeric, both band values are sent, not only the one
      // matching the type; for any other type both are null.
      var result = new GraphCalculateParams
      {
        ColumnGroupBy = _columnGroup?.Column,
        TypeGroupBy = _textTypeGroup,
        BandGroupDate = ShowBand
          ? _bandGroupDate
          : null,
        BandGroupNumeric = ShowBand
          ? _bandGroupNumeric
          : null,
        ColumnSumarise = _columnPresent?.Column,
        TypeSumarise = _textTypePresent,
        SummaryCalculation = _summaryPresent
      };

      return result;
      }

    /// <inheritdoc />
    public override void OnBackgroundUpdate(bool active)
      {
      // Column view updates are held for as long as a background update is active and released
      // when it ends.
      if (active)
        {
        _sourceColumnView.UpdatesHold();
        }
      else
        {
        _sourceColumnView.UpdatesRelease();
        }
      }

    /// <summary>
    ///   Rebuilds the summary calculation list from the selected presentation type.
    /// </summary>
    /// <param name="fireChanged">A value indicating whether bound summary controls should be notified.</param>
    private void ResetSummaryCalculations(bool fireChanged)
      {
      // Only calculations that CalculationHelper.CanSumarize allows for the presentation type are
      // offered.
      _summaryCalculations = Enum<SummaryCalculation>.GetDisplayList(item => CalculationHelper.CanSumarize(item, _textTypePresent)).ToList();

      if (fireChanged)
        {
        RaisePropertyChanged(nameof(SummaryCalculations));
        }
      }

    /// <summary>
    ///   Loads grouping settings from the current presentation exchange storage.
    /// </summary>
    private void ExchangeLoad()
      {
      NameValueBagObject exchange = DocumentPage?.ViewCurrent?.PanelExchange;

      // Without an exchange bag the constructor defaults stay in place.
      if (exchange is null)
        {
        return;
        }

      // The keys COL_ONE, TYPE_ONE, COL_TWO and TYPE_TWO are also used by SubGraph_PlotModel on
      // the same view's exchange bag, so column and type choices carry over between the two views.
      uint? columnID = exchange.GetValue<uint?>("COL_ONE");

      ColumnGroup = _sourceColumnView.FindEntry(col => col.ID == columnID);
      // Types and bands are written to the fields, not the properties, so no change is raised and
      // TypePresent's summary check and list rebuild do not run; the summary comes from its own
      // key instead.
      _textTypeGroup = exchange.GetValue("TYPE_ONE", TextType.Text);
      _bandGroupDate = exchange.GetValue("BAND_DATE", BandDateTime.Day);
      _bandGroupNumeric = exchange.GetValue("BAND_NUM", 1m);
      columnID = exchange.GetValue<uint?>("COL_TWO");

      ColumnPresent = _sourceColumnView.FindEntry(col => col.ID == columnID);
      _textTypePresent = exchange.GetValue("TYPE_TWO", TextType.Text);
      _summaryPresent = exchange.GetValue("SUMMARY", SummaryCalculation.Count);
      }

    /// <summary>
    ///   Saves grouping settings to the current presentation exchange storage.
    /// </summary>
    private void ExchangeSave()
      {
      NameValueBagObject exchange = DocumentPage?.ViewCurrent?.PanelExchange;

      if (exchange is null)
        {
        return;
        }

      // A missing selection is saved as a null ID, which on load matches no entry and leaves the
      // first column selected.
      exchange.SetValue("COL_ONE", _columnGroup?.Column.ID);
      exchange.SetValue("TYPE_ONE", _textTypeGroup);
      // Both bands are saved whatever the type, so switching the type back restores the earlier
      // band.
      exchange.SetValue("BAND_DATE", _bandGroupDate);
      exchange.SetValue("BAND_NUM", _bandGroupNumeric);
      exchange.SetValue("COL_TWO", _columnPresent?.Column.ID);
      exchange.SetValue("TYPE_TWO", _textTypePresent);
      exchange.SetValue("SUMMARY", _summaryPresent);
      }
    }
  }
