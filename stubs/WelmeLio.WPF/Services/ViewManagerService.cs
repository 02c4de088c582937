// Replacement for the framework's view manager (WelmeLio.ApplicationCore.WPF); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

namespace WelmeLio.ApplicationCore.WPF.Services
{
    /// <summary>
    /// Pairs each view model with its window. A model type is registered with the window type
    /// that shows it; showing a model creates the model (in a zone of its own below its
    /// presenter's), runs the caller's initialiser, creates the window with the model as its
    /// DataContext, owned by the presenter's window, and keeps the pair until the window closes.
    /// Closing disposes the model and runs the caller's completion with the dialog result.
    /// </summary>
    public class ViewManagerService : IViewManagerService
    {
        private sealed class OpenView
        {
            public BaseViewModel Model;
            public Window Window;
            public BaseViewModel Presenter;
        }

        private readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();
        private readonly List<OpenView> _open = new List<OpenView>();
        private int _changeCount;

        public int ChangeCount => _changeCount;

        public void Register<TModel, TView>() where TModel : BaseViewModel where TView : new()
        {
            _views[typeof(TModel)] = typeof(TView);
        }

        public TModel ShowView<TModel>(BaseViewModel parent = null, Action<TModel> initialise = null, Action<TModel, bool?> complete = null)
            where TModel : BaseViewModel, new()
        {
            var open = Create(parent, initialise, complete);
            open.Window.Show();
            return (TModel)open.Model;
        }

        public TModel ShowView<TModel>(BaseViewModel parent, bool singleInstance, Action<TModel> initialise, Action<TModel, bool?> complete = null)
            where TModel : BaseViewModel, new()
        {
            if (singleInstance)
            {
                var existing = _open.FirstOrDefault(v => v.Model is TModel);
                if (existing != null)
                {
                    initialise?.Invoke((TModel)existing.Model);
                    Activate(existing.Window);
                    return (TModel)existing.Model;
                }
            }
            return ShowView(parent, initialise, complete);
        }

        public void ShowViewExisting<TModel>(TModel model) where TModel : BaseViewModel
        {
            var open = Find(model);
            if (open != null)
            {
                open.Window.Show();
                Activate(open.Window);
            }
        }

        public bool? ShowViewInline<TModel>(BaseViewModel parent, Action<TModel> initialise = null) where TModel : BaseViewModel, new()
        {
            var open = Create<TModel>(parent, initialise, null);
            return open.Window.ShowDialog();
        }

        public TModel FindView<TModel>(Func<TModel, bool> predicate) where TModel : class
        {
            return IterateViewModels<TModel>().FirstOrDefault(m => predicate == null || predicate(m));
        }

        public TView FindModelsView<TView>(BaseViewModel model) where TView : class
        {
            return Find(model)?.Window as TView;
        }

        public IEnumerable<TModel> IterateViewModels<TModel>() where TModel : class
        {
            return _open.Select(v => v.Model).OfType<TModel>().ToList();
        }

        public TModel ActivateView<TModel>(BaseViewModel parent, Action<TModel> initialise = null) where TModel : BaseViewModel
        {
            var open = _open.FirstOrDefault(v => v.Model is TModel && (parent == null || ReferenceEquals(v.Presenter, parent)));
            return Activate(open, initialise);
        }

        public TModel ActivateView<TModel>(Action<TModel> initialise) where TModel : BaseViewModel
        {
            return Activate(_open.FirstOrDefault(v => v.Model is TModel), initialise);
        }

        public void ActivateView<TModel>(TModel model) where TModel : BaseViewModel
        {
            var open = Find(model);
            if (open != null)
            {
                Activate(open.Window);
            }
        }

        public int CloseView<TModel>(BaseViewModel parent) where TModel : BaseViewModel
        {
            // A view shown with no presenter belongs to no window, so any window's request closes it.
            var closing = _open.Where(v => v.Model is TModel && (parent == null || v.Presenter == null || ReferenceEquals(v.Presenter, parent))).ToList();
            foreach (var open in closing)
            {
                open.Window.Close();
            }
            return closing.Count;
        }

        public bool CloseView(BaseViewModel parent, object model)
        {
            var open = _open.FirstOrDefault(v => ReferenceEquals(v.Model, model));
            if (open == null)
            {
                return false;
            }

            open.Window.Close();
            return true;
        }

        private OpenView Create<TModel>(BaseViewModel parent, Action<TModel> initialise, Action<TModel, bool?> complete)
            where TModel : BaseViewModel, new()
        {
            var model = new TModel();
            if (model is BaseWindowViewModel windowModel)
            {
                windowModel.Zone = new ZoneBase(parent?.Zone ?? ZoneApplication.Current);
                windowModel.Zone.Registery.Add(windowModel);
                windowModel.Presenter = parent;
            }
            initialise?.Invoke(model);

            return Attach(parent, model, complete == null ? null : (m, result) => complete((TModel)m, result));
        }

        /// <summary>Creates the registered window for the model and keeps the pair while it is open.</summary>
        private OpenView Attach(BaseViewModel parent, BaseViewModel model, Action<BaseViewModel, bool?> complete)
        {
            if (!_views.TryGetValue(model.GetType(), out Type viewType))
            {
                throw new InvalidOperationException("No view registered for " + model.GetType().FullName);
            }

            var window = (Window)Activator.CreateInstance(viewType);
            window.DataContext = model;

            // The owner is the window of the parent, or of the nearest model holding it.
            Window owner = null;
            for (var holder = parent; holder != null && owner == null; holder = holder.Holder)
            {
                owner = Find(holder)?.Window;
            }
            if (owner == null && parent?.Zone != null)
            {
                // Else the window whose model shares the parent's zone.
                owner = _open.FirstOrDefault(v => ReferenceEquals(v.Model.Zone, parent.Zone))?.Window;
            }
            if (owner != null && owner.IsLoaded)
            {
                window.Owner = owner;
            }

            var open = new OpenView { Model = model, Window = window, Presenter = parent };
            _open.Add(open);
            _changeCount++;

            window.Activated += (sender, e) => (model as BaseWindowViewModel)?.OnViewActivated();
            window.Closed += (sender, e) =>
            {
                _open.Remove(open);
                _changeCount++;

                bool? result = null;
                try
                {
                    result = window.DialogResult;
                }
                catch (InvalidOperationException)
                {
                    // A modeless window has no dialog result.
                }

                complete?.Invoke(model, result);
                model.Dispose();
            };
            return open;
        }

        private OpenView Find(BaseViewModel model)
        {
            return _open.FirstOrDefault(v => ReferenceEquals(v.Model, model));
        }

        private TModel Activate<TModel>(OpenView open, Action<TModel> initialise) where TModel : BaseViewModel
        {
            if (open == null)
            {
                return null;
            }

            initialise?.Invoke((TModel)open.Model);
            Activate(open.Window);
            return (TModel)open.Model;
        }

        private static void Activate(Window window)
        {
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }
            window.Activate();
        }
    }
}
