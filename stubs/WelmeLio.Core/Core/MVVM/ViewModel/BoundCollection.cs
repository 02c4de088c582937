// Replacement for the framework's bindable collection (WelmeLio.Core.MVVM.ViewModel); called members only.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WelmeLio.Core.MVVM.ViewModel
{
    /// <summary>
    /// An observable collection that also raises changes of the properties its subclasses add.
    /// </summary>
    public class BoundCollection<T> : ObservableCollection<T>
    {
        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetAndNotify<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
