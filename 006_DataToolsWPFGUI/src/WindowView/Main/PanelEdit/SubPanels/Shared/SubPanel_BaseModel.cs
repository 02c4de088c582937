/*
 * Abstract base for edit sub-panel view models. It passes the owning IPanelEdit to
 * BaseComponentViewModel and also keeps it as Parent. The title, the execute check, the periodic
 * callback and saving of settings are left to each subclass.
 */
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using DataTools.WPFGUI.WindowView.Main.Interface;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Shared
{
    public abstract class SubPanel_BaseModel : BaseComponentViewModel, IEditSubPanel
    {
        #region Constructor

        public SubPanel_BaseModel(IPanelEdit panelEdit) : base(panelEdit)
        {
            // Save values
            _panelEdit = panelEdit;
            EnvironmentHelper.InDesignMode();
        }

        #endregion
        #region Dispose Overrides

        protected override void DisposeObject()
        {
            EnvironmentHelper.InDesignMode();
            base.DisposeObject();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The same object that was passed to the base constructor. Subclasses reach the owning
        /// edit panel through it.
        /// </summary>
        public IPanelEdit Parent => _panelEdit;

        #endregion
        #region Abstract Methods

        public abstract string Title { get; }
        /// <summary>
        /// The subclass decides whether the panel's current settings can be run.
        /// </summary>
        public abstract bool CanExecute();

        public abstract bool PeriodCallback();
        public abstract void SaveSettings();

        #endregion
        #region Member Variables

        private readonly IPanelEdit _panelEdit;

        #endregion
    }
}
