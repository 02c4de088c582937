/*
 * Gives groups of rule settings change notification: each setter stores through SetProperty, which
 * writes the field and raises PropertyChanged only when the value really differs.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>A group of rule settings that tells its editors when a setting changes.</summary>
    public abstract class RuleModel_Base : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compares with object.Equals, so an equal value returns false and raises nothing; the
        /// property name comes from the calling setter.
        /// </summary>
        protected Boolean SetProperty<T>(ref T field, T value, [CallerMemberName] String propertyName = null)
        {
            if (Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
