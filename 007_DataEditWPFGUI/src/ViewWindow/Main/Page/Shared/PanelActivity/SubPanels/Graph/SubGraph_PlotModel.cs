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
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph.Interface;

#endregion

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph
  {
  /// <summary>
  ///   Contains the data selection UI logic for creating point plot graphs.
  /// </summary>
  public class SubGraph_PlotModel : BasePanelActivityEmbeddedModel, IGraphDataSelection, IDisposable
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
    ///   Text types available for plot axes.
    /// </summary>
    private readonly List<ListEntry<TextType>> _textTypesNumeric;

    /// <summary>
    ///   Column selected for the X axis.
    /// </summary>
    private ColumnItem _columnX;

    /// <summary>
    ///   Column selected for the Y axis.
    /// </summary>
    private ColumnItem _columnY;

    /// <summary>
    ///   Text type selected for the X axis column.
    /// </summary>
    private TextType _textTypeX = TextType.Date;

    /// <summary>
    ///   Text type selected for the Y axis column.
    /// </summary>
    private TextType _textTypeY = TextType.Date;

    #endregion

    /// <summary>
    ///   Initialises a new instance of the <see cref="SubGraph_PlotModel" /> class.
    /// </summary>
    /// <param name="parentPanel">Parent activity panel that owns this data selection view model.</param>
    public SubGraph_PlotModel(IActivityPanel parentPanel) : base(parentPanel)
      {
      _sourceColumns = ((IDataPresenter)GridView)?.DocumentView?.DataView.Columns;

      _sourceColumnView = new ColumnItemCollection(true)
        {
          SourceColumns = _sourceColumns
        };

      // Plain text is left out of the axis types; TextTypes and TextTypesNumeric both expose this
      // one list.
      _textTypesNumeric = Enum<TextType>.GetDisplayList(item => item != TextType.Text).ToList();

      // With no columns both axes stay null, and the request then carries null columns.
      if (_sourceColumnView.Count > 0)
        {
        // Both axes start on the first column; Initialise may replace them with the choices stored
        // for the view.
        ColumnX = _sourceColumnView[0];
        ColumnY = _sourceColumnView[0];
        }

      EnvironmentHelper.InDesignMode();
      }

    /// <inheritdoc />
    protected override void DisposeObject()
      {
      // Selections are written to the view's exchange bag before the column source is detached and
      // the base is disposed, so reopening the view restores them.
      ExchangeSave();
      _sourceColumnView.SourceColumns = null;
      EnvironmentHelper.InDesignMode();
      base.DisposeObject();
      }

    /// <summary>
    ///   Gets the column collection used by the X and Y column controls.
    /// </summary>
    public ColumnItemCollection ColumnsView => _sourceColumnView;

    /// <summary>
    ///   Gets the available text types.
    /// </summary>
    public IEnumerable<ListEntry<TextType>> TextTypes => _textTypesNumeric;

    /// <summary>
    ///   Gets the available numeric text types.
    /// </summary>
    public IEnumerable<ListEntry<TextType>> TextTypesNumeric => _textTypesNumeric;

    /// <summary>
    ///   Gets or sets the column selected for the X axis.
    /// </summary>
    public ColumnItem ColumnX
      {
      get => _columnX;
      set
        {
        // Null is ignored, so a stored column ID with no match in FindEntry keeps the current
        // choice, the first column by default.
        if (value is null)
          {
          return;
          }

        SetAndNotify(ref _columnX, value);
        }
      }

    /// <summary>
    ///   Gets or sets the text type selected for the X axis column.
    /// </summary>
    public TextType TypeX
      {
      get => _textTypeX;
      set => SetAndNotify(ref _textTypeX, value);
      }

    /// <summary>
    ///   Gets or sets the column selected for the Y axis.
    /// </summary>
    public ColumnItem ColumnY
      {
      get => _columnY;
      set
        {
        if (value is null)
          {
          return;
          }

        SetAndNotify(ref _columnY, value);
        }
      }

    /// <summary>
    ///   Gets or sets the text type selected for the Y axis column.
    /// </summary>
    public TextType TypeY
      {
      get => _textTypeY;
      set => SetAndNotify(ref _textTypeY, value);
      }

    /// <summary>
    ///   Gets the selected X text type as the graph X-axis type.
    /// </summary>
    public TextType XAxisType => _textTypeX;

    /// <summary>
    ///   Gets the selected Y text type as the graph Y-axis type.
    /// </summary>
    public TextType YAxisType => _textTypeY;

    /// <summary>
    ///   Loads the current document exchange values into the selection controls.
    /// </summary>
    public void Initialise()
      {
      ExchangeLoad();
      }

    /// <summary>
    ///   Creates a graph calculation request using the selected columns as point-plot axes.
    /// </summary>
    /// <returns>The graph calculation parameters.</returns>
    public GraphCalculateParams MakeActionParameters()
      {
      // The plot reuses the grouped request: X is the group-by column with no banding, Y the
      // summarised column, and the calculation is always Last rather than a user choice.
      var result = new GraphCalculateParams
      {
        ColumnGroupBy = _columnX?.Column,
        TypeGroupBy = _textTypeX,
        BandGroupDate = null,
        BandGroupNumeric = null,
        ColumnSumarise = _columnY?.Column,
        TypeSumarise = _textTypeY,
        SummaryCalculation = SummaryCalculation.Average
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
    ///   Loads plot axis settings from the current presentation exchange storage.
    /// </summary>
    private void ExchangeLoad()
      {
      NameValueBagObject exchange = DocumentPage?.ViewCurrent?.PanelExchange;

      if (exchange is null)
        {
        return;
        }

      // These keys are shared with SubGraph_GroupModel, but a missing type loads here as Date
      // where the group view uses Text.
      uint? columnID = exchange.GetValue<uint?>("COL_ONE");

      ColumnX = _sourceColumnView.FindEntry(col => col.ID == columnID);
      // Types are written to the fields, so no change is raised for them during loading.
      _textTypeX = exchange.GetValue("TYPE_ONE", TextType.Date);
      columnID = exchange.GetValue<uint?>("COL_TWO");

      ColumnY = _sourceColumnView.FindEntry(col => col.ID == columnID);
      _textTypeY = exchange.GetValue("TYPE_TWO", TextType.Date);
      }

    /// <summary>
    ///   Saves plot axis settings to the current presentation exchange storage.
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
      exchange.SetValue("COL_ONE", _columnX?.Column.ID);
      exchange.SetValue("TYPE_ONE", _textTypeX);
      exchange.SetValue("COL_TWO", _columnY?.Column.ID);
      exchange.SetValue("TYPE_TWO", _textTypeY);
      }
    }
  }
