/*
 * Builds the checkable list of view-set records, wrapping each record in a DataViewItem through
 * the factory passed to the base class.
 */
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;

namespace DataEdit.WPFGUI.ViewWindow.ViewSetSelect.Model
{
    public class ViewSetItemCollection : BoundItemCollectionCheck<ViewSetRecordShared,DataViewItem>
    {
        public ViewSetItemCollection()
            : base((file) => new DataViewItem(file))
        {
        }

        /// <summary>
        /// Marks the item checked before the base handling runs, so every added view starts out
        /// selected.
        /// </summary>
        protected override void OnItemAdded(DataViewItem tModelView)
        {
            tModelView.IsChecked = true;
            base.OnItemAdded(tModelView);
        }

        protected override void OnItemRemoving(DataViewItem tModelView)
        {
            base.OnItemRemoving(tModelView);
        }
    }
}
