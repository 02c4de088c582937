/*
 * An ordered, selectable list of ColumnMapItem rows, each wrapped in an ItemSelect. Rows are
 * matched to source paths by exact path string and to columns by column ID, and adding a path that
 * is already present is ignored. Each row's Owner is set on add and cleared on removal or clear,
 * so a row's edits reach _IncChangeCount only while the row belongs here. Every collection change
 * and every row edit discards the cached HaveValidMappings result.
 */
using System;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.WPFGUI.ViewControl.ColumnMapExternal.Model
{
    public class ColumnMapItemCollection : BoundItemCollectionSelect<ColumnMapItem, ItemSelect<ColumnMapItem>>
    {
        /// <summary>
        /// Cache for HaveValidMappings; null means the value is recomputed on the next read.
        /// </summary>
        private bool? _haveValidMappings = null;

        public ColumnMapItemCollection()
            : base (col => new ItemSelect<ColumnMapItem>(col))
        { }

        public bool HaveValidMappings
        {
            get
            {
                if (!_haveValidMappings.HasValue)
                {
                    // True when at least one row has both a non-empty display name and a mapped
                    // column; an empty list gives false.
                    _haveValidMappings = this.Where(item => !String.IsNullOrEmpty(item.Model.DisplayName) && item.Model.MapColumn != null).Count() > 0;
                }
                return _haveValidMappings.Value;
            }
        }

        /// <summary>
        /// ChangeCount grows with row edits reported through _IncChangeCount; setting it to zero
        /// makes HasChanged false until the next edit.
        /// </summary>
        public void ResetChanged()
        {
            ChangeCount = 0;
        }

        internal bool HasChanged()
        {
            return ChangeCount > 0;
        }

        public ItemSelect<ColumnMapItem> this[ExternalItem index]
        {
            // Matches by ordinal, case-sensitive path comparison, so "a.txt" and "A.txt" are
            // different rows.
            get { return this.FindEntry( item => String.Equals(item.ExternalPath, index.ExternalPath) ); }
        }

        public void Add(ExternalItem externalItem)
        {
            // -1 means no row has this path yet; otherwise the call does nothing.
            var idx = IndexOf(item => String.Equals(item.ExternalPath, externalItem.ExternalPath));
            if (idx == -1)
            {
                Add(new ColumnMapItem(externalItem));
            }
        }

        public void Remove(ExternalItem externalItem)
        {
            // Removes every row with this path, not only the first.
            RemoveAll(item => String.Equals(item.ExternalPath, externalItem.ExternalPath));
        }

        internal ColumnMapItem FindEntry(Column column)
        {
            // Returns the model of the first row whose column has this ID, or null when no such
            // row exists.
            return FindEntry(item => ((item.MapColumn?.ID == column.ID)))?.Model;
        }

        internal void Remove(Column column)
        {
            RemoveAll(item => ((item.MapColumn?.ID == column.ID)));
        }

        #region Overrides

        protected override void OnItemAdded(ItemSelect<ColumnMapItem> tModelView)
        {
            // Setting Owner lets the row's path and column edits reach _IncChangeCount.
            tModelView.Model.Owner = this;

            base.OnItemAdded(tModelView);
        }

        protected override void OnItemRemoving(ItemSelect<ColumnMapItem> tModelView)
        {
            tModelView.Model.Owner = null;

            base.OnItemRemoving(tModelView);
        }

        /// <summary>
        /// Owners are cleared before the base clears the list, while the rows can still be reached
        /// by index.
        /// </summary>
        protected override void OnListClearing()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Model.Owner = null;
            }

            base.OnListClearing();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            // This overload accepts only Reset; any other action throws.
            if (changeAction != NotifyCollectionChangedAction.Reset)
            {
                throw new AccessViolationException();
            }

            _haveValidMappings = null;

            base.OnCollectionChanged(changeAction);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnMapItem> value, int intIndex)
        {
            // Add and Remove come before Replace, Move and Reset in the enum, so only those two
            // pass here; the other three throw.
            if (changeAction > NotifyCollectionChangedAction.Remove)
            {
                throw new AccessViolationException();
            }

            _haveValidMappings = null;

            base.OnCollectionChanged(changeAction, value, intIndex);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnMapItem> value, int intIndex, int oldIndex)
        {
            // Only Move is accepted here; any other action throws.
            if (changeAction != NotifyCollectionChangedAction.Move)
            {
                throw new AccessViolationException();
            }

            _haveValidMappings = null;

            base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Called by owned rows when their path or column changes.
        /// </summary>
        internal void _IncChangeCount()
        {
            _haveValidMappings = null;
            ChangeCount++;
        }

        #endregion
    }
}
