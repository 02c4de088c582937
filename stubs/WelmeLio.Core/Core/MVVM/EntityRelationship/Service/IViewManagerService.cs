// Replacement for the framework's view manager contract (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

namespace WelmeLio.Core.MVVM.EntityRelationship.Service
{
    /// <summary>
    /// Pairs view models with their views (windows) and shows, finds, activates and closes them.
    /// Parent is the model whose window owns the new one (null: the application).
    /// </summary>
    public interface IViewManagerService
    {
        /// <summary>Counts every window opened or closed, so callers can tell when the set changed.</summary>
        int ChangeCount { get; }

        /// <summary>Pairs the model type with the view type that shows it.</summary>
        void Register<TModel, TView>() where TModel : BaseViewModel where TView : new();

        /// <summary>
        /// Creates the model and its view and shows it modeless; complete runs with the model and
        /// the window's dialog result when the window closes.
        /// </summary>
        TModel ShowView<TModel>(BaseViewModel parent = null, Action<TModel> initialise = null, Action<TModel, bool?> complete = null) where TModel : BaseViewModel, new();

        /// <summary>
        /// As ShowView; with singleInstance set, an open window of the type is brought forward
        /// (and handed to initialise) instead of a second one being opened.
        /// </summary>
        TModel ShowView<TModel>(BaseViewModel parent, bool singleInstance, Action<TModel> initialise, Action<TModel, bool?> complete = null) where TModel : BaseViewModel, new();

        /// <summary>Brings the window of an open model forward.</summary>
        void ShowViewExisting<TModel>(TModel model) where TModel : BaseViewModel;

        /// <summary>Creates the model and its view and shows it as a dialog; returns the dialog result.</summary>
        bool? ShowViewInline<TModel>(BaseViewModel parent, Action<TModel> initialise = null) where TModel : BaseViewModel, new();

        /// <summary>The first open model of the type that matches the predicate; null when none.</summary>
        TModel FindView<TModel>(Func<TModel, bool> predicate) where TModel : class;

        /// <summary>The view that shows the model, as the wanted type; null when none.</summary>
        TView FindModelsView<TView>(BaseViewModel model) where TView : class;

        /// <summary>Every open model of the type.</summary>
        IEnumerable<TModel> IterateViewModels<TModel>() where TModel : class;

        /// <summary>Activates the first open model of the type owned by the parent, after running the action on it.</summary>
        TModel ActivateView<TModel>(BaseViewModel parent, Action<TModel> initialise = null) where TModel : BaseViewModel;

        /// <summary>Activates the first open model of the type, after running the action on it.</summary>
        TModel ActivateView<TModel>(Action<TModel> initialise) where TModel : BaseViewModel;

        /// <summary>Activates the model's window.</summary>
        void ActivateView<TModel>(TModel model) where TModel : BaseViewModel;

        /// <summary>Closes the windows of the type owned by the parent; returns how many it closed.</summary>
        int CloseView<TModel>(BaseViewModel parent) where TModel : BaseViewModel;

        /// <summary>Closes the model's window.</summary>
        bool CloseView(BaseViewModel parent, object model);
    }
}
