using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.PanelMini;
using WelmeLio.ApplicationCore.Boot.Messages;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using WelmeLio.Core.MVVM.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// DataEdit Main Window View-Model.
    /// </summary>
    public class WindowMainMultiModel
        : WindowMainBaseModel
    {
        #region Class: Constructor
        /// <summary>
        /// Initialize a new instance of the <see cref="WindowMainMultiModel"/> class.
        /// </summary>
        public WindowMainMultiModel()
        {
            // Created once per view model; DisposeObject clears it again.
            MiniPanelCurrent = new PanelDataViewMiniModel(this);
        }

        protected override void DisposeObject()
        {
            // Cleared before base disposal, so listeners get a PropertyChanged with null.
            MiniPanelCurrent = null;
            base.DisposeObject();
        }
        #endregion

        #region Class: Event Handling
        /// <summary>
        /// View has been activated.
        /// </summary>
        /// <remarks>
        /// Note: this event will only happen once, this happens before OnSettingChanged.
        /// </remarks>
        protected override void OnViewActivated()
        {
            base.OnViewActivated();
        }

        protected override void OnLicenseChanged(MsgLicenseChanged licenseChanged)
        {
            base.OnLicenseChanged(licenseChanged);
        }
        #endregion

        #region Class: Public Properties
        /// <summary>
        /// Define the current document editor base on the settings..
        /// </summary>
        public override InvertableBool IsSingleDocument => false;
        #endregion

        #region Class: Public Properties
        /// <summary>
        /// Gets the mini panel related to current Pane/Document.
        /// </summary>
        public PanelDataViewMiniModel MiniPanelCurrent
        {
            get
            {
                // Hidden (null) while a sub-panel is showing; the backing field is kept, so the
                // mini panel returns once the sub-panel is gone.
                return SubPanelCurrent != null ? null : _currentMiniPanel;
            }
            private set
            {
                // Raises only on a real change; since the getter also depends on SubPanelCurrent,
                // OnSubPanelChanged raises the event itself.
                if (!Equals(_currentMiniPanel, value))
                {
                    _currentMiniPanel = value;
                    this.RaisePropertyChanged("MiniPanelCurrent");
                }
            }
        }
        /// <summary>
        /// Holds the active Mini Panel associated with the Document.
        /// </summary>
        private PanelDataViewMiniModel _currentMiniPanel;

        #endregion

        #region Class: Protected Methods
        /// <summary>
        /// Sub-Panel is changing.
        /// </summary>
        protected override void OnSubPanelChanging()
        {
            base.OnSubPanelChanging();
        }
        /// <summary>
        /// Sub-Panel has changed.
        /// </summary>
        protected override void OnSubPanelChanged()
        {
            // Force update in case the panels are the same, but different on-models
            this.RaisePropertyChanged("MiniPanelCurrent");

            base.OnSubPanelChanged();
        }

        /// <summary>
        /// Page is about to change event.
        /// </summary>
        /// <remarks>Called by the Tab and by Idle function.</remarks>
        protected override void OnPageChanging()
        {
            // Listeners hear Changing before the base class handles the page switch.
            ScopedMediator.SendAll<MsgDocumentChange>(this, () => new MsgDocumentChange(ChangeType.Changing));

            base.OnPageChanging();
        }

        /// <summary>
        /// Page has been added.
        /// </summary>
        protected override void OnPageAdded(IPage page)
        {
            base.OnPageAdded(page);
        }

        /// <summary>
        /// Page has been removed.
        /// </summary>
        protected override void OnPageRemoved(IPage page)
        {
            base.OnPageRemoved(page);
        }

        /// <summary>
        /// Page is changed event.
        /// </summary>
        /// <remarks>Called by the Tab and by Idle function.</remarks>
        protected override void OnPageChanged()
        {
            // Changed is sent before base.OnPageChanged runs, so listeners act ahead of the base
            // handling.
            ScopedMediator.SendAll<MsgDocumentChange>(this, () => new MsgDocumentChange(ChangeType.Changed));

            base.OnPageChanged();
        }
        #endregion
    }
}
