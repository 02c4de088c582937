// Replacement for the framework's component view-model base (WelmeLio.ApplicationCore.WPF); called members only.
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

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
                OnParentModelChanged();
                RaisePropertyChanged(nameof(ParentModel));
            }
        }

        protected virtual void OnParentModelChanging()
        {
        }

        protected virtual void OnParentModelChanged()
        {
        }
    }
}
