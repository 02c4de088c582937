// Replacement for the framework's drop-down list (WelmeLio.Core.Text.Helper); called members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WelmeLio.Core.Text.Helper
{
    /// <summary>
    /// The entries of a drop-down list. Built without a source it lists every value of the enum
    /// T; with a source it lists what the source yields, after a first entry for "no value" when
    /// a caption for it is given.
    /// </summary>
    public class ListEntryCollection<T> : ObservableCollection<ListEntry<T>>
    {
        private readonly Func<IEnumerable<ListEntry<T>>> _funcSource;
        private readonly string _nullCaption;

        public ListEntryCollection()
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
            {
                foreach (T value in Enum<T>.GetValues())
                {
                    Add(new ListEntry<T>(value));
                }
            }
        }

        public ListEntryCollection(Func<IEnumerable<ListEntry<T>>> funcSource)
            : this(funcSource, null)
        {
        }

        public ListEntryCollection(Func<IEnumerable<ListEntry<T>>> funcSource, string nullCaption)
        {
            _funcSource = funcSource;
            _nullCaption = nullCaption;
            Refresh();
        }

        /// <summary>Reads the source again.</summary>
        public void Refresh()
        {
            if (_funcSource == null)
            {
                return;
            }
            Clear();
            if (_nullCaption != null)
            {
                Add(new ListEntry<T>(_nullCaption, default));
            }
            foreach (ListEntry<T> entry in _funcSource())
            {
                Add(entry);
            }
        }
    }
}
