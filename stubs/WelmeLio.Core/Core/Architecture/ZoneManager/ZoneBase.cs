// Replacement for the framework's view-model zone (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.MVVM.Mediator;

namespace WelmeLio.Core.Architecture.ZoneManager
{
    /// <summary>
    /// A scope of view models: each window model gets a zone below the application zone. The zone
    /// keeps its models in Registery and has its own Mediator; Locate and SendOneBubble look in
    /// this zone first, then in the parent zones up to the application.
    /// </summary>
    public class ZoneBase
    {
        private readonly ZoneRegistery _registery;

        public ZoneBase()
            : this(null, new MessageMediator())
        {
        }

        public ZoneBase(ZoneBase parent)
            : this(parent, new MessageMediator())
        {
        }

        protected ZoneBase(ZoneBase parent, MessageMediator mediator)
        {
            Parent = parent;
            Mediator = mediator;
            _registery = new ZoneRegistery(this);
        }

        public ZoneBase Parent { get; }

        public MessageMediator Mediator { get; }

        public ZoneRegistery Registery => _registery;

        /// <summary>Raised when a model joins or leaves the registry of this zone.</summary>
        public event EventHandler<ZoneRegisteryEventArgs> RegisteryChanged;

        /// <summary>The first model of the type in this zone, else in the parent zones; null when none.</summary>
        public T Locate<T>() where T : class
        {
            return _registery.Locate<T>() ?? Parent?.Locate<T>();
        }

        /// <summary>Offers the message to this zone's handlers, then to each parent zone in turn.</summary>
        public bool SendOneBubble<TMessage>(object sender, TMessage message)
        {
            if (Mediator.SendOne(sender, message))
            {
                return true;
            }
            return Parent != null && Parent.SendOneBubble(sender, message);
        }

        internal void OnRegisteryChanged(object model, bool added)
        {
            RegisteryChanged?.Invoke(this, new ZoneRegisteryEventArgs(model, added));
        }
    }

    public class ZoneRegisteryEventArgs : EventArgs
    {
        public ZoneRegisteryEventArgs(object model, bool added)
        {
            Model = model;
            Added = added;
        }

        public object Model { get; }

        public bool Added { get; }
    }
}
