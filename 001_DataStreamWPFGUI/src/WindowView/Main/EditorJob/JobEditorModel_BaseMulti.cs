namespace DataStream.WPFGUI.WindowView.Main.EditorJob
{
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using DataStream.Engine.Job;
    using DataStream.Engine.Job.Helper;
    using DataStream.Engine.Job.Rules;
    using DataStream.WPFGUI.WindowView.Main.Interface;
    using WelmeLio.ApplicationCore.WPF.ViewModel;
    using WelmeLio.Core.Architecture.ZoneManager;
    using WelmeLio.Core.Extensions;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Base instance for job rule editor
    /// </summary>
    /// <typeparam name="TRule"></typeparam>
    /// <seealso cref="WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel" />
    /// <seealso cref="WelmeLio.Core.Extensions.ICleanableObject" />
    /// <seealso cref="IEditorPanelJob" />
    public class JobEditorModel_BaseMulti<TRule> : BaseComponentViewModel, IEditorPanelJobMulti
        where TRule : JobRule_Base
    {
        // locals
        private IJobContainer _jobContainer;
        /// <summary>
        /// All rules edited together; shared fields are written to every one of them.
        /// </summary>
        private TRule[] _rulesEdit;

        /// <summary>
        /// Holds the shared value, or null when the rules differ.
        /// </summary>
        private string _className;
        private string _typeName;
        /// <summary>
        /// Null when the rules have different names, so the field shows empty instead of one rule's
        /// name.
        /// </summary>
        private string _name;

        /// <summary>
        /// Fixed at construction, so it keeps the original count even after disposal clears the
        /// array.
        /// </summary>
        private readonly int _targetCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobEditorModel_BaseMulti{TRule}"/> class.
        /// </summary>
        /// <param name="modelZone">Zone of the view model</param>
        /// <param name="rulesEdit">Rule to edit</param>
        public JobEditorModel_BaseMulti(ZoneBase modelZone, TRule[] rulesEdit) : base(modelZone)
        {
            // The array is used as passed; an empty array leaves the three shared fields unset.
            _rulesEdit = rulesEdit;

            // update local properties
            this.UpdateMultiField(this, "_className", _rulesEdit.Select(r => r.ClassName), null);
            // The field names are passed as strings, so renaming these fields breaks the lookup
            // without a compile error.
            this.UpdateMultiField(this, "_typeName", _rulesEdit.Select(r => r.TypeName), null);
            this.UpdateMultiField(this, "_name", _rulesEdit.Select(r => r.Name), null);

            // set first value
            _targetCount = rulesEdit.Length;
        }

        /// <summary>
        /// Method that is called when the instance becomes redundant in the given context,
        /// therefore removes all references to reduce memory overhead and potential memory leaks
        /// </summary>
        protected override void DisposeObject()
        {
            if (_rulesEdit != null)
            {
                _rulesEdit = null;
            }

            base.DisposeObject();
        }

        /// <summary>
        /// Gets the job rule item that is being edited
        /// </summary>
        public TRule[] Rules
        {
            // The same array instance as passed in, not a copy.
            get { return _rulesEdit; }
        }

        /// <summary>
        /// Gets the job rule item that is being edited
        /// </summary>
        JobRule_Base[] IEditorPanelJobMulti.Rules
        {
            // Returned as is; array covariance lets a TRule array serve as a JobRule_Base array.
            get
            {
                return _rulesEdit;
            }
        }

        /// <summary>
        /// Gets a reference to the job rules instance
        /// </summary>
        public JobRules JobRules
        {
            // The container is found once and cached, matching any container whose root is one of
            // the rules' roots.
            get
            {
                if (_jobContainer == null)
                {
                    // get root of all rules that are being edited (multi)
                    var setJobRules = new HashSet<JobRules>(_rulesEdit.Select(rule => rule.GetRootElement() as JobRules).Where(rule => rule != null));

                    // locate content in same zone
                    _jobContainer = Zone.Registery.Locate<IJobContainer>(cont => setJobRules.Contains(cont.JobRules));
                }

                // Null when no matching container is found; UpdateMultiFieldSource then fails on
                // its undo batch calls.
                return _jobContainer?.JobRules;
            }
        }

        /// <summary>
        /// Null when the selected rules have different class names.
        /// </summary>
        public string ClassName
        {
            get { return _className; }
        }

        public string TypeName
        {
            get { return _typeName; }
        }

        /// <summary>
        /// Writing a name sets it on every edited rule; a value equal to the current one changes
        /// nothing.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (SetAndNotify(ref _name, value, nameof(Name)))
                {
                    // The property name must match a settable property on TRule, since the setter
                    // is built by name.
                    this.UpdateMultiFieldSource(_rulesEdit, nameof(Name), value);
                }
            }
        }

        public int TargetCount
        {
            get { return _targetCount; }
        }

        /// <summary>
        /// One distinct value is copied to the field and several give multiValue, e.g. names
        /// "A","A" give "A" while "A","B" give multiValue.
        /// </summary>
        protected void UpdateMultiField<T, TProperty>(T container, string propertyName, IEnumerable<TProperty> values, TProperty multiValue)
        {
            var setDistinct = new HashSet<TProperty>(values);
            // With no values the field keeps its current value.
            if (setDistinct.Count == 0)
            {
                return;
            }

            // get setter
            var setter = LamdaExtensions.GetFieldSetter<T, TProperty>(propertyName);

            // invoke setter
            if (setDistinct.Count == 1)
            {
                setter(container, setDistinct.First());
                return;
            }

            if (setDistinct.Count > 1)
            {
                setter(container, multiValue);
                return;
            }
        }

        /// <summary>
        /// All writes share one undo batch, so a single undo reverts the change on every rule.
        /// </summary>
        protected void UpdateMultiFieldSource<T, TProperty>(IEnumerable<T> containers, string propertyName, TProperty value)
        {
            // get setter
            var setter = LamdaExtensions.GetPropertySetter<T, TProperty>(propertyName);

            // invoke setter
            try
            {
                // ExitUndoBatch in finally closes the batch even when a setter throws part way.
                this.JobRules.EnterUndoBatch();

                foreach (var container in containers)
                {
                    setter(container, value);
                }
            }
            finally
            {
                this.JobRules.ExitUndoBatch();
            }
        }
    }
}
