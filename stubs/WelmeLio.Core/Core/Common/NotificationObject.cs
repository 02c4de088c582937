// Replacement for the framework's property-change base (WelmeLio.Core.Common); called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace WelmeLio.Core.Common
{
    /// <summary>
    /// Base of every bindable object: raises PropertyChanged by name or by property expression,
    /// and SetAndNotify stores a new value and raises the change only when the value differs.
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the named property (the caller when no name is given).</summary>
        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Raises PropertyChanged for the property the expression reads, e.g. () => Name.</summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(PropertyName(property));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for the property when it changed; returns
        /// true when it changed.
        /// </summary>
        protected bool SetAndNotify<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Stores the value and, when it changed, raises PropertyChanged for every property the
        /// expressions name (e.g. the property itself and the ones that derive from it).
        /// </summary>
        protected bool SetAndNotify<T>(ref T field, T value, params Expression<Func<object>>[] properties)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            foreach (var property in properties)
            {
                RaisePropertyChanged(PropertyName(property));
            }
            return true;
        }

        /// <summary>
        /// Like SetAndNotify, and around the change calls notifyBefore with the old value and then
        /// notifyAfter with the new one; returns true when the value changed.
        /// </summary>
        protected bool SetAndNotifyChanging<T>(ref T field, T value, string propertyName,
            Action<string, object> notifyBefore, Action<string, object> notifyAfter = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            notifyBefore?.Invoke(propertyName, field);
            field = value;
            RaisePropertyChanged(propertyName);
            notifyAfter?.Invoke(propertyName, value);
            return true;
        }

        /// <summary>The name of the member that a property expression reads.</summary>
        protected static string PropertyName(LambdaExpression property)
        {
            System.Linq.Expressions.Expression body = property.Body;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }

            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException("The expression must read a property.", nameof(property));
        }
    }
}
