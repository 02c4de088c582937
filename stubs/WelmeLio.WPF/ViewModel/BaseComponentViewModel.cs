// Replacement for the framework's component view-model base (WelmeLio.ApplicationCore.WPF); called members only.
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace WelmeLio.ApplicationCore.WPF.ViewModel
{
    /// <summary>
    /// Base of the models that make up part of a window (panels, pages, editors). They live in the
    /// zone of the window that holds them and know the model that holds them (ParentModel).
    /// </summary>
    public class BaseComponentViewModel : BaseViewModel
    {
        private BaseViewModel _parentModel;

        public BaseComponentViewModel()
        {
        }

        public BaseComponentViewModel(ZoneBase modelZone)
            : base(modelZone)
        {
        }

        /// <summary>A component of the parent model, in the parent's zone.</summary>
        public BaseComponentViewModel(IViewModel parent)
            : base(parent?.Zone)
        {
            // Set through ParentModel, so the model registers with its zone's mediator in
            // OnParentModelChanged as it does after a move.
            ParentModel = parent as BaseViewModel;
        }

        /// <summary>True when the model runs inside a XAML designer rather than the program.</summary>
        protected bool InDesignMode()
        {
            return EnvironmentHelper.InDesignMode();
        }

        /// <summary>The model that holds this one.</summary>
        public BaseViewModel ParentModel
        {
            get => _parentModel;
            set
            {
                if (ReferenceEquals(_parentModel, value))
                {
                    return;
                }

                OnParentModelChanging();
                _parentModel = value;
                // The model joins the new parent's zone before OnParentModelChanged registers there.
                if (value != null)
                {
                    Zone = value.Zone;
                }
                OnParentModelChanged();
                RaisePropertyChanged(nameof(ParentModel));
            }
        }

        public override BaseViewModel Holder => _parentModel;

        /// <summary>The new parent holds the model from now on, and its zone is the model's.</summary>
        public override void MoveToNewParentModel(BaseViewModel newParent)
        {
            ParentModel = newParent;
            base.MoveToNewParentModel(newParent);
        }

        protected virtual void OnParentModelChanging()
        {
        }

        protected virtual void OnParentModelChanged()
        {
        }
    }
}
