// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// A view of a chosen list of a table's rows (a filter's or a search's result). Rows deleted
    /// from the table leave the view too.
    /// </summary>
    public class ViewManual : View
    {
        private readonly RowCollection _rows;

        public ViewManual(Table source)
            : base(source)
        {
            _rows = new RowCollection(source, this);
        }

        public ViewManual(Table source, IEnumerable<Row> rows)
            : this(source)
        {
            AppendLoadView(rows.ToArray(), -1);
        }

        public override RowCollection Rows => _rows;

        internal override RowCollection OwnRows => _rows;

        /// <summary>Empties the view (the rows stay in the table).</summary>
        public void ResetView()
        {
            if (_rows.Count > 0)
            {
                _rows.RemoveRange(0, _rows.Count);
            }
        }

        /// <summary>Appends the first count rows (all when count is negative) of the store to the view.</summary>
        public void AppendLoadView(Row[] store, int count)
        {
            if (store == null) { return; }
            int take = count < 0 ? store.Length : System.Math.Min(count, store.Length);
            Row[] rows = store.Take(take).Where(row => row != null).ToArray();
            if (rows.Length > 0)
            {
                _rows.AppendBlock(rows);
            }
        }

        /// <summary>Appends the rows of the table that the view does not show yet.</summary>
        public void AppendSyncView(IEnumerable<Row> rows)
        {
            var shown = new HashSet<Row>(_rows);
            Row[] added = rows.Where(row => row != null && shown.Add(row)).ToArray();
            if (added.Length > 0)
            {
                _rows.AppendBlock(added);
            }
        }

        /// <summary>Takes the rows out of the view (they stay in the table).</summary>
        public void RemoveView(IEnumerable<Row> rows)
        {
            _rows.DropRows(new HashSet<Row>(rows));
        }
    }
}
