// Replacement for the framework's WPF view-model helpers (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Media;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace WelmeLio.Core.WPFGUI.EntityRelationship.Helper
{
    /// <summary>
    /// Resolves the window model behind a control, and sends messages from a model up through its
    /// zone and the zones above it (bubble).
    /// </summary>
    public static class ModelHelper
    {
        /// <summary>The window model (the nearest IViewModelMain data context) that the control belongs to; null when none.</summary>
        public static IViewModelMain ResolveContext(DependencyObject element)
        {
            for (var current = element; current != null; current = Parent(current))
            {
                if (current is FrameworkElement framework && framework.DataContext is IViewModelMain main)
                {
                    return main;
                }
            }
            return null;
        }

        /// <summary>
        /// Offers the message to the model's zone, then to each zone above it; with
        /// toApplication the application's handlers are asked last. True when one handled it.
        /// </summary>
        public static bool SendMessageBubbleOne<TMessage>(this IViewModel model, TMessage message, bool toApplication)
        {
            for (var zone = model.Zone; zone != null; zone = zone.Parent)
            {
                if (zone.Parent == null && !toApplication)
                {
                    return false;
                }
                if (zone.Mediator.SendOne(model, message))
                {
                    return true;
                }
            }
            return model.Zone == null && toApplication && ApplicationInstance.Current.Mediator.SendOne(model, message);
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
