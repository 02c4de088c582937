// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture
{
    /// <summary>
    /// The changes recorded on one table, each able to put back what it changed.
    /// </summary>
    public class EditCapture : IEditCapture
    {
        private readonly List<EditChange> _changes = new List<EditChange>();

        internal EditCapture(Table table)
        {
            Table = table;
        }

        public Table Table { get; }

        public int ChangeCount => _changes.Count;

        public int CellChangeCount { get; private set; }

        internal void Add(EditChange change)
        {
            _changes.Add(change);
            if (change.IsCellChange) { CellChangeCount++; }
        }

        internal void AddRange(EditCapture other)
        {
            foreach (EditChange change in other._changes)
            {
                Add(change);
            }
        }

        public IEditCapture ReverseChanges()
        {
            Table.BeginCapture();
            try
            {
                for (int index = _changes.Count - 1; index >= 0; index--)
                {
                    _changes[index].Revert();
                }
            }
            finally
            {
                _reverse = Table.EndCapture();
            }
            return _reverse;
        }

        private EditCapture _reverse;
    }

    /// <summary>
    /// One recorded change.
    /// </summary>
    internal abstract class EditChange
    {
        public virtual bool IsCellChange => false;

        public abstract void Revert();
    }
}
