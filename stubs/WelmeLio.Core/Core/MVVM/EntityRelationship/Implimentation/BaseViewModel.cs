// Replacement for the framework's view-model base (WelmeLio.Core); called members only.
using System;
using System.Threading;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using WelmeLio.Core.MVVM.Mediator;

namespace WelmeLio.Core.MVVM.EntityRelationship.Implimentation
{
    /// <summary>
    /// Base of every view model: it lives in a zone (set by the view manager for window models,
    /// handed to component models by their owner), reaches the zone's mediator and the view
    /// manager, and is disposed once through DisposeObject.
    /// </summary>
    public class BaseViewModel : NotificationObject, IDisposable, IViewModel
    {
        private ZoneBase _zone;
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        private bool _disposed;
        private Setting _viewSettings;

        public BaseViewModel()
        {
        }

        public BaseViewModel(ZoneBase modelZone)
        {
            _zone = modelZone;
        }

        /// <summary>A model in the zone of another (its parent).</summary>
        public BaseViewModel(IViewModel parent)
            : this(parent?.Zone)
        {
        }

        /// <summary>The zone the model lives in; OnZoneChanging/OnZoneChanged run around a change.</summary>
        public ZoneBase Zone
        {
            get => _zone;
            set
            {
                if (ReferenceEquals(_zone, value))
                {
                    return;
                }

                OnZoneChanging();
                _zone = value;
                OnZoneChanged();
                RaisePropertyChanged(nameof(Zone));
            }
        }

        /// <summary>The zone's mediator, or the application's when the model has no zone yet.</summary>
        public MessageMediator Mediator => _zone?.Mediator ?? ApplicationInstance.Current.Mediator;

        /// <summary>The application's view manager.</summary>
        public IViewManagerService ViewManager => ApplicationInstance.Current.Services.TryLocate<IViewManagerService>();

        /// <summary>The mediator of the zone the model lives in (its window's); null while it has no zone.</summary>
        public MessageMediator ScopedMediator => _zone?.Mediator;

        /// <summary>The application's environment (paths of its data, user and temporary folders).</summary>
        public IAppEnvironmentService AppEnvironment => ApplicationInstance.Current.Services.TryLocate<IAppEnvironmentService>();

        /// <summary>
        /// The settings this model keeps between runs, in the user settings under the model's type
        /// name (in memory only when the application has no facilities service).
        /// </summary>
        public Setting ViewSettings => _viewSettings ?? (_viewSettings = AppFacilities?.UserSettings.AddPath("Views/" + GetType().Name) ?? new Setting());

        /// <summary>The application's settings and remembered locations.</summary>
        public IAppFacilitiesService AppFacilities => ApplicationInstance.Current.Services.TryLocate<IAppFacilitiesService>();

        /// <summary>The model that holds this one (a component's parent, a window's presenter); null for none.</summary>
        public virtual BaseViewModel Holder => null;

        /// <summary>Moves the model into the zone of another model (its new parent).</summary>
        public virtual void MoveToNewParentModel(BaseViewModel newParent)
        {
            Zone = newParent?.Zone;
        }

        protected virtual void OnZoneChanging()
        {
        }

        protected virtual void OnZoneChanged()
        {
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            DisposeObject();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the handler on the thread that made the model (the view's thread), so work finished
        /// on a background thread can update what the view binds to.
        /// </summary>
        protected void ThreadSafeHandler<T>(Action<T> handler, T argument)
        {
            if (_syncContext == null || _syncContext == SynchronizationContext.Current)
            {
                handler(argument);
            }
            else
            {
                _syncContext.Post(_ => handler(argument), null);
            }
        }

        /// <summary>Releases what the model holds; overrides call the base last.</summary>
        protected virtual void DisposeObject()
        {
            _zone?.Mediator.UnRegister(this);
            ApplicationInstance.Current.Mediator.UnRegister(this);
        }
    }
}
