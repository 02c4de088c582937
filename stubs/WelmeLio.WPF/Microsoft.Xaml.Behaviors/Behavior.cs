// Plain stand-in for the XAML behaviours library (Microsoft.Xaml.Behaviors; its package is not served here):
// Behavior<T> and the Interaction.Behaviors attached list, called members only.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>A behaviour attached to an element: OnAttached when it joins, OnDetaching when it leaves.</summary>
    public abstract class Behavior : DependencyObject
    {
        protected DependencyObject AssociatedObjectBase { get; private set; }

        public void Attach(DependencyObject element)
        {
            AssociatedObjectBase = element;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObjectBase = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    /// <summary>A behaviour for elements of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject => (T)AssociatedObjectBase;
    }

    /// <summary>The behaviours attached to an element.</summary>
    public class BehaviorCollection : ObservableCollection<Behavior>
    {
    }

    /// <summary>Holds the Behaviors attached property (set in XAML as Interaction.Behaviors).</summary>
    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            if (!(element.GetValue(BehaviorsProperty) is BehaviorCollection behaviors))
            {
                behaviors = new BehaviorCollection();
                element.SetValue(BehaviorsProperty, behaviors);
                behaviors.CollectionChanged += (sender, e) =>
                {
                    if (e.OldItems != null)
                    {
                        foreach (Behavior behavior in e.OldItems)
                        {
                            behavior.Detach();
                        }
                    }
                    if (e.NewItems != null)
                    {
                        foreach (Behavior behavior in e.NewItems)
                        {
                            behavior.Attach(element);
                        }
                    }
                };
            }
            return behaviors;
        }
    }
}
