/*
 * Hosts the column tools activity panel, switching among column split, merge and pivot sub-panels
 * chosen by a rule code. Setting CurrentRuleCode lowercases the code; on a change ShowTool builds
 * the matching sub-panel model and assigns it to CurrentPanel, then a MsgShowIndex is sent so the
 * view selects the same list entry. The CurrentPanel setter saves and disposes the outgoing
 * sub-panel before storing the new one, and the panel's execute command is taken from whichever
 * sub-panel is current. The start and end of background work are passed to it as well.
 */
using DataEdit.Engine.Constants;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.Messages.Notification;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.ColumnTools;
using WelmeLio.Core.Architecture.Context;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Foundation.Extensions;
using WelmeLio.Core.Foundation.Search;
using WelmeLio.Core.IO.Provider;
using WelmeLio.Core.MVVM.Mediator;
using WelmeLio.Core.WPFGUI.Interface;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.Modal;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Model.Decorator;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Resources;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    #region PanelActivityToolsColumnModel

    /// <summary>View model for control PanelActivityToolsColumn</summary>
    public partial class PanelActivityToolsColumnModel : BasePanelActivityModel
    {
        /// <summary>
        /// Active sub-panel; replaced only through the CurrentPanel setter.
        /// </summary>
        IActivitySubPanel _activitySubPanel;
        private readonly DataEdit.WPFGUI.Contract.IDataEditResourceService _sharedResource;
        /// <summary>
        /// Starts empty so the constructor's first assignment of "column_split_char" counts as a
        /// change and builds the first sub-panel.
        /// </summary>
        private string _currentRuleCode = string.Empty;
        #region Constructor and Destructor
        // Constructors, Destructors

        /// <summary>Initializes a new instance of the <see cref="PanelActivityToolsColumnModel" /> class.</summary>
        public PanelActivityToolsColumnModel(ZoneBase zoneParent, IDocumentView gridView) : base(zoneParent, gridView)
        {
            // Services
            _sharedResource = ZoneApplication.Current.Services.Locate<DataEdit.WPFGUI.Contract.IDataEditResourceService>();

            InDesignMode();

            // Start page
            CurrentRuleCode = "column_split_char";

        }

        /// <summary>Dispose Everything</summary>
        protected override void DisposeObject()
        {
            // Unset subpanel
            this.CurrentPanel = null;

            InDesignMode();

            // Runs after the setter has saved and disposed the sub-panel.
            base.DisposeObject();
        }

        #endregion

        /// <summary>Gets a value indicating whether [show close].</summary>
        /// <value><c>true</c> if [show close]; otherwise, <c>false</c>.</value>
        public override bool ShowClose => true;

        /// <summary>Gets the title.</summary>
        public override string Title => "Column Tools";

        /// <summary>Gets the panel type.</summary>
        /// <value>The type of the panel.</value>
        public override ActivityPanelType PanelType => ActivityPanelType.ColumnTools;


        /// <summary>Gets the menimum height in logical pixels.</summary>
        public override int MinuminHeight => 250;

        public string CurrentRuleCode
        {
            get => _currentRuleCode;
            set
            {
                // Lowercased so codes differing only in case compare equal and do not rebuild the
                // tool; null passes through as null.
                value = value?.ToLower();

                // With no change nothing happens; an unrecognised code is still stored and
                // announced but leaves the previous sub-panel active.
                if (SetAndNotify(ref _currentRuleCode, value)) {
                    ShowTool(_currentRuleCode);
                    // Force View to show our selection
                    ((ZoneBase)ZoneApplication.Current).Mediator.SendOne(this, new MsgShowIndex(_currentRuleCode, -1));
                }
            }
        }


        public IActivitySubPanel CurrentPanel
        {
            get => this._activitySubPanel;
            private set {
                // The static Equals handles null, so assigning the same instance, or null twice,
                // is ignored.
                if (!Equals(this._activitySubPanel, value)) {
                    // The outgoing sub-panel saves its settings before Dispose, while it is still
                    // usable, and the field is cleared before the new value is stored.
                    if (this._activitySubPanel != null) {
                        this._activitySubPanel.SaveSettings();
                        this._activitySubPanel.Dispose();

                        this._activitySubPanel = null;
                    }

                    this._activitySubPanel = value;

                    RaisePropertyChanged(nameof(CurrentPanel));
                    // CommandUpdateAll reads from the current sub-panel, so its binding is
                    // refreshed along with CurrentPanel.
                    RaisePropertyChanged(nameof(CommandUpdateAll));
                }
            }
        }

        /// <summary>Gets the update all command.</summary>
        public override System.Windows.Input.ICommand CommandUpdateAll => this._activitySubPanel?.CommandPanelExecute;


        /// <summary>Gets the refresh command.</summary>
        public override System.Windows.Input.ICommand CommandRefresh => null;

        /// <summary>
        /// Signals the sub-panel true on AsyncStart and false on AsyncComplete; with no sub-panel
        /// only the base sees the call.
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

        private void ShowTool(string strPanelType)
        {
            // Null or empty codes, which the setter can store, return before anything is saved or
            // built.
            if (string.IsNullOrEmpty(strPanelType)) {
                return;
            }

            BasePanelActivitySubModel newModel= null;
            // The setter saves the outgoing panel again when newModel replaces it.
            this.CurrentPanel?.SaveSettings();

            // Example: "column_merge" builds SubColumnTools_MergeModel, while "column_sort"
            // matches no case and leaves newModel null.
            switch (strPanelType.ToLower()) {
                // Column tools
                case "column_split_char": {
                    newModel = new SubColumnTools_SplitCharModel(Zone, this);
                    break;
                }
                case "column_split_pos": {
                    newModel = new SubColumnTools_SplitPosModel(Zone, this);
                    break;
                }
                case "column_merge": {
                    newModel = new SubColumnTools_MergeModel(Zone, this);
                    break;
                }
                case "column_pivot": {
                    newModel = new SubColumnTools_PivotModel(Zone, this);
                    break;
                }
            }

            // Unknown codes leave CurrentPanel untouched rather than clearing it.
            if (newModel != null) {
                this.CurrentPanel = newModel;
            }
        }

    }
    #endregion
}
