/*
 * Hosts the cell tools activity panel, switching among fill sub-panels and showing each one's
 * preview on the document grid. Setting CurrentRuleCode lowercases the code, and on a change
 * ShowTool builds the matching sub-panel model and hands it to CurrentPanel, after which a
 * MsgShowIndex is sent so the view selects the same list entry. The CurrentPanel setter saves the
 * outgoing sub-panel, takes its preview off the grid and disposes it, then starts the period
 * callback and creates a preview effect for the incoming one. Selection changes, sub-panel
 * changes, activation and background work are all passed on to the current sub-panel or its
 * preview effect.
 */
using DataEdit.Engine.Constants;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.Messages.Notification;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools;
using WelmeLio.Core.Architecture.Context;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Foundation.Extensions;
using WelmeLio.Core.Foundation.Search;
using WelmeLio.Core.IO.Provider;
using WelmeLio.Core.MVVM.Mediator;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.Modal;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Model.Decorator;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Resources;
using System.Collections.Generic;
using System.Windows;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    #region PanelActivityToolsCellModel

    /// <summary>View model for control PanelActivityToolsCell</summary>
    public partial class PanelActivityToolsCellModel : BasePanelActivityModel
    {
        /// <summary>
        /// Active sub-panel; only the CurrentPanel setter replaces it, and most members do nothing
        /// while it is null.
        /// </summary>
        IActivitySubPanel _activitySubPanel;
        private readonly DataEdit.WPFGUI.Contract.IDataEditResourceService _sharedResource;
        /// <summary>
        /// Starts empty so the constructor's first assignment counts as a change and builds the
        /// initial sub-panel.
        /// </summary>
        private string _currentRuleCode = string.Empty;
        /// <summary>
        /// Preview effect made by the current sub-panel and placed in GridView.CellEffects; null
        /// when there is no sub-panel or it supplies no effect.
        /// </summary>
        ICellPresentEffect _fillHighlight;
        #region Constructor and Destructor
        // Constructors, Destructors

        /// <summary>Initializes a new instance of the <see cref="PanelActivityToolsCellModel" /> class.</summary>
        public PanelActivityToolsCellModel(ZoneBase zoneParent, IDocumentView gridView) : base(zoneParent, gridView)
        {
            // Services
            _sharedResource = ZoneApplication.Current.Services.Locate<DataEdit.WPFGUI.Contract.IDataEditResourceService>();

            InDesignMode();

            // Start page
            CurrentRuleCode = "cell_fill_step";

        }

        /// <summary>Dispose Everything</summary>
        protected override void DisposeObject()
        {
            // Unset subpanel
            this.CurrentPanel = null;

            InDesignMode();

            // By now the setter above has saved, unhooked and disposed the sub-panel, so the base
            // can dispose the rest.
            base.DisposeObject();
        }

        #endregion

        /// <summary>Gets a value indicating whether [show close].</summary>
        /// <value><c>true</c> if [show close]; otherwise, <c>false</c>.</value>
        public override bool ShowClose => true;

        /// <summary>Gets the title.</summary>
        public override string Title => "Cell Tools";

        /// <summary>Gets the panel type.</summary>
        /// <value>The type of the panel.</value>
        public override ActivityPanelType PanelType => ActivityPanelType.CellTools;

        /// <summary>Gets the menimum height in logical pixels.</summary>
        public override int MinuminHeight => 270;

        public string CurrentRuleCode
        {
            get => _currentRuleCode;
            set
            {
                // Lowercasing makes "Cell_Fill_Step" and "cell_fill_step" the same value, so
                // reselecting a tool with different casing neither rebuilds it nor resends the
                // message; null stays null.
                value = value?.ToLower();

                // Only a real change rebuilds the tool; a code ShowTool does not recognise is
                // still stored and announced, but the old sub-panel stays in place.
                if (SetAndNotify(ref _currentRuleCode, value)) {
                    ShowTool(_currentRuleCode);
                    // Force View to show our selection
                    ((ZoneBase)ZoneApplication.Current).Mediator.SendOne(this, new MsgShowIndex(_currentRuleCode, -1));
                }
            }
        }

        /// <summary>
        /// The private setter is the one place where sub-panels are torn down and set up, so the
        /// order of save, preview removal and dispose is kept together.
        /// </summary>
        public IActivitySubPanel CurrentPanel
        {
            get => this._activitySubPanel;
            private set {
                // Reassigning the same instance is ignored, so it is not disposed and rebuilt.
                if (!Equals(this._activitySubPanel, value)) {
                    if (this._activitySubPanel != null) {
                        this._activitySubPanel.SaveSettings();
                        // The old preview effect is removed from the grid and cleared before the
                        // sub-panel that made it is disposed.
                        DestroyPreview();
                        this._activitySubPanel.Dispose();
                        this._activitySubPanel = null;
                    }

                    this._activitySubPanel = value;

                    if (this._activitySubPanel != null) {
                        // Only a non-null sub-panel gets the period callback started and a preview
                        // effect created.
                        StartPeriodCallback();
                        CreatePreview();
                    }

                    RaisePropertyChanged(nameof(CurrentPanel));
                    // CommandUpdateAll is derived from the current sub-panel, so bindings must be
                    // told it changed too.
                    RaisePropertyChanged(nameof(CommandUpdateAll));

                    // Forces a full grid redraw after the swap; when the panel was set to null,
                    // UpdatePreview returns early and no redraw happens.
                    UpdatePreview(true);
                }
            }
        }

        public ICellPresentEffect FillHighlight => this._fillHighlight;

        /// <summary>Gets the update all command.</summary>
        public override System.Windows.Input.ICommand CommandUpdateAll => this._activitySubPanel?.CommandPanelExecute;

        /// <summary>Gets the refresh command.</summary>
        public override System.Windows.Input.ICommand CommandRefresh => null;

        #region State

        /// <summary>Saves the state.</summary>
        public override void SaveState()
        {
        }

        /// <summary>Loads the state.</summary>
        public override void LoadState()
        {
        }

        #endregion

        /// <summary>
        /// Delegates polling to the sub-panel, reporting false while none is set.
        /// </summary>
        protected override bool PeriodCallback()
        {
            if (this._activitySubPanel == null) {
                return false;
            }
            return this._activitySubPanel.PeriodCallback();
        }

        protected override void OnActivated()
        {
            // Re-adds the preview on activation, pairing with its removal on deactivation; skipped
            // when there is no effect.
            if (GridView != null && _fillHighlight != null) {
                GridView.CellEffects.Add(_fillHighlight);
            }

            base.OnActivated();
        }

        protected override void OnDeActivated()
        {
            if (GridView != null && _fillHighlight != null) {
                GridView.CellEffects.Remove(_fillHighlight);
            }

            base.OnDeActivated();
        }

        /// <summary>
        /// Tells the sub-panel when background work begins (true) and ends (false); other execution
        /// types only go to the base.
        /// </summary>
        protected override void OnAsyncAction(ExecutionType execution)
        {
            switch (execution) {
                case ExecutionType.AsyncStart: {
                    _activitySubPanel?.OnBackgroundUpdate(true);
                    break;
                }
                case ExecutionType.AsyncComplete: {

                    _activitySubPanel?.OnBackgroundUpdate(false);
                    break;
                }
            }
            // Pass onwards
            base.OnAsyncAction(execution);
        }

        /// <summary>Fires when the selection or caret location changess.</summary>
        protected override void SelectionChanged()
        {
            // Passes false, so the grid is redrawn only if the sub-panel reports that its preview
            // effect changed for the new selection.
            UpdatePreview(false);
            base.SelectionChanged();
        }

        /// <summary>
        /// Defers the refresh with BeginInvoke, so it runs later on the application's dispatcher
        /// thread rather than inside the caller's call stack.
        /// </summary>
        internal void SubPanelChanged()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new System.Action(() => {
                    UpdatePreview(false);
                }));
        }

        /// <summary>
        /// Maps a rule code to a new sub-panel model; unknown codes create nothing and leave
        /// CurrentPanel as it is.
        /// </summary>
        private void ShowTool(string strPanelType)
        {
            if (string.IsNullOrEmpty(strPanelType)) {
                return;
            }

            BasePanelActivitySubModel newModel = null;
            // Saves the current sub-panel's settings before a replacement is built; the setter
            // saves it again when it is swapped out.
            this.CurrentPanel?.SaveSettings();

            switch (strPanelType.ToLower()) {
                // Cell tools
                case "cell_fill_step": {
                    newModel = new SubCellTools_FillStepModel(Zone, this);
                    break;
                }
                case "cell_fill_calculated": {
                    newModel = new SubCellTools_FillCalculatedModel(Zone, this);
                    break;
                }
                case "cell_fill_expression": {
                    newModel = new SubCellTools_FillExpressionModel(Zone, this);
                    break;
                }
                case "cell_fill_lookup": {
                    newModel = new SubCellTools_FillLookupModel(Zone, this);
                    break;
                }
            }

            if (newModel != null) {
                this.CurrentPanel = newModel;
            }
        }

        /// <summary>
        /// The sub-panel may return null, in which case nothing is added and FillHighlight stays
        /// null, so the activation handlers skip it.
        /// </summary>
        private void CreatePreview()
        {
            if (this._activitySubPanel == null) {
                return;
            }
            // Create new
            this._fillHighlight = this._activitySubPanel.CreatePreviewEffect();

            if (this._fillHighlight != null) {
                // Update visible lines
                this.GridView.CellEffects.Add(this._fillHighlight);
            }
        }

        private void DestroyPreview()
        {
            if (this._fillHighlight != null) {
                // Clear old
                this.GridView.CellEffects.Remove(this._fillHighlight);
                this._fillHighlight = null;
            }
        }
        /// <summary>
        /// Example: UpdatePreview(false) after a caret move redraws only when UpdatePreviewEffect
        /// returns true; UpdatePreview(true) always redraws while a sub-panel exists.
        /// </summary>
        private void UpdatePreview(bool redraw)
        {
            if (this._activitySubPanel == null) {
                return;
            }

            // UpdatePreviewEffect runs first on every call, so the effect is refreshed even when a
            // redraw is already forced.
            if (_activitySubPanel.UpdatePreviewEffect(this._fillHighlight) || redraw) {
                this.GridView.RedrawAll();
            }
        }
    }
    #endregion
}
