namespace DataStream.WPFGUI.WindowView.Main.EditorJob
{
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using DataStream.Engine.Job;
    using DataStream.Engine.Job.Helper;
    using DataStream.Engine.Job.Rules;
    using DataStream.WPFGUI.WindowView.Main.Interface;
    using WelmeLio.ApplicationCore.WPF.ViewModel;
    using WelmeLio.Core.Architecture.ZoneManager;
    using WelmeLio.Core.Common;
    using WelmeLio.Core.Extensions;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Base instance for job rule editor
    /// </summary>
    /// <typeparam name="TRule"></typeparam>
    /// <seealso cref="WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel" />
    /// <seealso cref="WelmeLio.Core.Extensions.ICleanableObject" />
    /// <seealso cref="IEditorPanelJob" />
    public class JobEditorModel_Base<TRule> : BaseComponentViewModel, IEditorPanelJob
        where TRule : JobRule_Base
    {
        // locals
        private IJobContainer _jobContainer;
        /// <summary>
        /// Set once in the constructor and cleared only by DisposeObject, so members read after
        /// disposal see null.
        /// </summary>
        private TRule _ruleEdit;

        // protected 

        /// <summary>
        /// Initializes a new instance of the <see cref="JobEditorModel_Base{TRule}"/> class.
        /// </summary>
        /// <param name="modelZone">Zone of the view model</param>
        /// <param name="ruleEdit">Rule to edit</param>
        protected JobEditorModel_Base(ZoneBase modelZone, TRule ruleEdit) : base(modelZone)
        {
            // The rule keeps a reference to this view model through the handler below, so
            // DisposeObject must detach it again.
            _ruleEdit = ruleEdit;

            // forward changes to another handler
            _ruleEdit.PropertyChanged += _ruleEdit_PropertyChanged;
        }

        /// <summary>
        /// Method that is called when the instance becomes redundant in the given context,
        /// therefore removes all references to reduce memory overhead and potential memory leaks
        /// </summary>
        protected override void DisposeObject()
        {
            // The null check lets DisposeObject run more than once without failing on the second
            // call.
            if (_ruleEdit != null)
            {
                // forward changes to another handler
                _ruleEdit.PropertyChanged -= _ruleEdit_PropertyChanged;
                // Cleared only after the handler is detached, since detaching needs the instance.
                _ruleEdit = null;
            }

            // Own references are released before the base cleanup runs.
            base.DisposeObject();
        }

        /// <summary>
        /// Gets the job rule item that is being edited
        /// </summary>
        public TRule Rule
        {
            // Exposed with the concrete rule type for bindings in derived editors.
            get { return _ruleEdit; }
        }

        /// <summary>
        /// Gets the job rule item that is being edited
        /// </summary>
        JobRule_Base IEditorPanelJob.Rule
        {
            // Same instance as Rule, typed for callers that only know the panel interface.
            get { return _ruleEdit; }
        }

        /// <summary>
        /// Gets a reference to the job rules instance
        /// </summary>
        public JobRules JobRules
        {
            // The container is found once and cached; later calls reuse it even if the rule moves
            // to another root.
            get
            {
                // A failed lookup leaves the cache null, so the search is repeated on the next
                // read.
                if (_jobContainer == null)
                {
                    // get rule root
                    var jobRules = _ruleEdit.GetRootElement() as JobRules;

                    // locate content in same zone
                    _jobContainer = Zone.Registery.Locate<IJobContainer>(cont => object.Equals(cont.JobRules, jobRules));
                }

                // Null when no container in this zone holds the rule's root.
                return _jobContainer?.JobRules;
            }
        }

        // protected methods

        /// <summary>
        /// Method that is called when the rule changed that a view model belongs to is made,
        /// is made avilable as an extendible method
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed</param>
        protected virtual void OnRuleChanged(string propertyName)
        {
        }

        // private events

        /// <summary>
        /// Handles the PropertyChanged event of the _ruleEdit control.
        /// Forwards it to another virtual event handler
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void _ruleEdit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passes only the property name on, so overrides cannot tell which sender raised it.
            OnRuleChanged(e.PropertyName);
        }
    }
}
