// Replacement for the framework's message mediator (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.Core.MVVM.Mediator
{
    /// <summary>
    /// Delivers messages by their type. A recipient registers a handler for a message type;
    /// SendOne offers the message to the handlers, newest first, until one returns true (handled);
    /// SendAll hands it to every handler. UnRegister drops all handlers of a recipient.
    /// </summary>
    public class MessageMediator
    {
        private sealed class Registration
        {
            public object Recipient;
            public Type MessageType;
            public Func<object, object, bool> Handler;
        }

        private readonly object _lock = new object();
        private readonly List<Registration> _registrations = new List<Registration>();

        public void Register<TMessage>(object sender, Func<object, TMessage, bool> function)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }

            lock (_lock)
            {
                _registrations.Add(new Registration
                {
                    Recipient = sender,
                    MessageType = typeof(TMessage),
                    Handler = (source, message) => function(source, (TMessage)message)
                });
            }
        }

        public void UnRegister(object recipient)
        {
            lock (_lock)
            {
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient));
            }
        }

        /// <summary>
        /// Offers the message to one handler after another, the newest first, until one handles it.
        /// Returns true when a handler handled it.
        /// </summary>
        public bool SendOne<TMessage>(object sender, TMessage message)
        {
            foreach (var registration in Handlers(message?.GetType() ?? typeof(TMessage)))
            {
                if (registration.Handler(sender, message))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Hands the message to every handler; true when at least one handled it.</summary>
        public bool SendAll<TMessage>(object sender, TMessage message)
        {
            var handled = false;
            foreach (var registration in Handlers(message?.GetType() ?? typeof(TMessage)))
            {
                handled |= registration.Handler(sender, message);
            }
            return handled;
        }

        /// <summary>Hands each handler a message of its own, made by the factory.</summary>
        public bool SendAll<TMessage>(object sender, Func<TMessage> createMessage)
        {
            var handled = false;
            foreach (var registration in Handlers(typeof(TMessage)))
            {
                handled |= registration.Handler(sender, createMessage());
            }
            return handled;
        }

        /// <summary>The handlers that take the message type (or a base of it), newest first.</summary>
        private List<Registration> Handlers(Type messageType)
        {
            lock (_lock)
            {
                var list = _registrations.Where(r => r.MessageType.IsAssignableFrom(messageType)).ToList();
                list.Reverse();
                return list;
            }
        }
    }
}
