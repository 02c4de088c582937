// Replacement for the framework's view-model helpers (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace WelmeLio.Core.MVVM.EntityRelationship.Helper
{
    /// <summary>Finds a model's parent of a given kind and sends messages within a model's zone.</summary>
    public static class ModelHelper
    {
        /// <summary>
        /// The nearest model of type T above the model: along the holders (ParentModel /
        /// Presenter), else among the models registered in its zone and the zones above.
        /// </summary>
        public static T FindParent<T>(this IViewModel model) where T : class
        {
            for (var parent = ParentOf(model); parent != null; parent = ParentOf(parent))
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return model?.Zone?.Locate<T>();
        }

        /// <summary>Hands every handler in the model's zone a message of its own.</summary>
        public static bool SendMessageScopeAll<TMessage>(this IViewModel model, Func<TMessage> createMessage)
        {
            return model.Mediator.SendAll(model, createMessage);
        }

        /// <summary>Offers the message to the handlers of the model's zone until one handles it.</summary>
        public static bool SendMessageScopeOne<TMessage>(this IViewModel model, TMessage message)
        {
            return model.Mediator.SendOne(model, message);
        }

        private static IViewModel ParentOf(IViewModel model)
        {
            return (model as BaseViewModel)?.Holder as IViewModel;
        }
    }
}
