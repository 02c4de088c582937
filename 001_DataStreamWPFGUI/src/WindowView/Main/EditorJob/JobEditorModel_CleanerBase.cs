/*
 * Base view model for editors of cleaner references. It holds the edited rule and forwards the
 * rule's PropertyChanged events to the virtual OnRuleChanged hook for derived editors. It resolves
 * the document, shared cleaner resources and the owning JobRules lazily on first access. Disposal
 * unhooks the event handler so the rule no longer keeps this model alive.
 */
using DataStream.WPFGUI.Contract;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Helper;
using System.ComponentModel;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob
{
    public class JobEditorModel_CleanerBase<TRule> : BaseComponentViewModel where TRule : CleanerReference
    {
        private ICleanerResourceService _sharedResource;

        private IDocumentContainer _documentContainer;
        private IJobContainer _jobContainer;

        private TRule _ruleEdit;

        protected JobEditorModel_CleanerBase(ZoneBase modelZone, TRule ruleEdit) : base(modelZone)
        {
            _ruleEdit = ruleEdit;
            // The subscription is removed in DisposeObject. Without that, the rule would keep
            // calling back into a disposed editor.
            _ruleEdit.PropertyChanged += _ruleEdit_PropertyChanged;
        }

        protected override void DisposeObject()
        {
            // The null check allows DisposeObject to run more than once without failing on the
            // second unsubscribe.
            if (_ruleEdit != null)
            {
                _ruleEdit.PropertyChanged -= _ruleEdit_PropertyChanged;
                _ruleEdit = null;
            }

            base.DisposeObject();
        }

        protected ICleanerResourceService SharedResources => _sharedResource ?? (_sharedResource = ZoneApplication.Current.Services.Locate<ICleanerResourceService>());

        public IDocumentContainer Document => _documentContainer ?? (_documentContainer = Zone.Locate<IDocumentContainer>());
     
        public TRule Rule => _ruleEdit;

        public JobRules JobRules
        {
            get
            {
                // The container is searched only while none has been cached. A failed search
                // leaves the field null, so the next access searches the Zone registry again.
                if (_jobContainer == null)
                {
                    // The rule's root element is taken as the job it belongs to. The registry is
                    // then searched for the container holding that same JobRules instance.
                    var jobRules = _ruleEdit.GetRootElement() as JobRules;
                    _jobContainer = Zone.Registery.Locate<IJobContainer>((cont) =>
                    {
                        return Equals(cont.JobRules, jobRules);
                    });
                }

                // Returns null when no matching container was found.
                return _jobContainer?.JobRules;
            }
        }

        /// <summary>
        /// Called for every property change on the edited rule, with the changed property's name;
        /// derived editors override it to react.
        /// </summary>
        protected virtual void OnRuleChanged(string propertyName)
        {
            //Nothing here, utilty only
        }

        private void _ruleEdit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnRuleChanged(e.PropertyName);
        }

    }
}
