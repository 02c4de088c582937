// Replacement for the framework's window view-model base (WelmeLio.ApplicationCore.WPF); called members only.
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Messages;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Mediator;

namespace WelmeLio.ApplicationCore.WPF.ViewModel
{
    /// <summary>
    /// Base of the models shown in a window. The view manager gives each one a zone of its own
    /// (below its presenter's zone) and sets Presenter to the model that opened it; the model is
    /// told when its window is activated, when models join or leave its zone and when the
    /// licence changes.
    /// </summary>
    public class BaseWindowViewModel : BaseViewModel, IViewModelMain
    {
        private BaseViewModel _presenter;
        private ZoneArea _areaZone;

        public BaseWindowViewModel()
        {
            ApplicationInstance.Current.Mediator.Register<MsgLicenseChanged>(this, LicenseChanged_Handler);
        }

        /// <summary>The model that opened this one (null when the application did).</summary>
        public BaseViewModel Presenter
        {
            get => _presenter;
            set
            {
                if (ReferenceEquals(_presenter, value))
                {
                    return;
                }

                OnPresenterChanging();
                _presenter = value;
                OnPresenterChanged();
                RaisePropertyChanged(nameof(Presenter));
            }
        }

        public override BaseViewModel Holder => _presenter;

        /// <summary>The application's licence service.</summary>
        public IAppLicenseService AppLicenses => ApplicationInstance.Current.Services.Locate<IAppLicenseService>();

        /// <summary>
        /// The zone of the window's document area, below the window's zone; made when first asked
        /// for, and made anew when the window's zone changes.
        /// </summary>
        public ZoneArea AreaZone
        {
            get
            {
                if (_areaZone == null || !ReferenceEquals(_areaZone.Parent, Zone))
                {
                    _areaZone = new ZoneArea(Zone);
                }
                return _areaZone;
            }
        }

        /// <summary>The mediator of the presenter's zone.</summary>
        public MessageMediator ParentMediator => _presenter?.Mediator;

        /// <summary>True when the model is made inside a XAML designer rather than the program.</summary>
        protected bool InDesignMode()
        {
            return Helper.EnvironmentHelper.InDesignMode();
        }

        protected virtual void OnPresenterChanging()
        {
        }

        protected virtual void OnPresenterChanged()
        {
        }

        protected override void OnZoneChanging()
        {
            if (Zone != null)
            {
                Zone.RegisteryChanged -= Zone_RegisteryChanged;
            }
            base.OnZoneChanging();
        }

        protected override void OnZoneChanged()
        {
            if (Zone != null)
            {
                Zone.RegisteryChanged += Zone_RegisteryChanged;
            }
            base.OnZoneChanged();
        }

        /// <summary>Called by the view manager each time the model's window is activated.</summary>
        protected internal virtual void OnViewActivated()
        {
        }

        protected virtual void OnRegistryModelAdded(object viewModel)
        {
        }

        protected virtual void OnRegistryModelRemoved(object viewModel)
        {
        }

        protected virtual void OnLicenseChanged(MsgLicenseChanged licenseChanged)
        {
        }

        protected override void DisposeObject()
        {
            if (Zone != null)
            {
                Zone.RegisteryChanged -= Zone_RegisteryChanged;
            }
            base.DisposeObject();
        }

        private void Zone_RegisteryChanged(object sender, ZoneRegisteryEventArgs e)
        {
            if (e.Added)
            {
                OnRegistryModelAdded(e.Model);
            }
            else
            {
                OnRegistryModelRemoved(e.Model);
            }
        }

        private bool LicenseChanged_Handler(object sender, MsgLicenseChanged message)
        {
            OnLicenseChanged(message);
            return false;
        }
    }
}
