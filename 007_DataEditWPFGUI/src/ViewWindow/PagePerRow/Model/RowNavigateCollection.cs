using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Runtime.CompilerServices;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Model {
    /// <summary>
    /// The collection of row editors of the window.
    /// </summary>
    public class RowNavigateCollection : BoundCollection<RowNavigate> {
        //-- Constants & Static Readonlys

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 
        readonly WindowPagePerRowModel _windowOwner;


        //-- Constructors
        public RowNavigateCollection(WindowPagePerRowModel windowOwner) {
            _windowOwner = windowOwner;
        }

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public  
        /// <summary>
        /// This method will reset the change count back to zero.
        /// </summary>
        public void ResetChanged() {
            // Only the count held here is cleared; each editor's own cell counts are left as they
            // are.
            ChangeCount = 0;
        }

        /// <summary>
        /// This method is used to check if there are any changes.
        /// </summary>
        internal bool HasChanged() {
            return ChangeCount > 0;
        }

        /// <summary>
        /// This method will load all the rows.
        /// </summary>
        public void LoadRows() {
            // Each editor reloads its own row index after clamping it to the current view size.
            for (int lop = 0; lop < Count; lop++) {
                this[lop].LoadRow();
            } //for
        } //Method ~ End

        /// <summary>
        /// This method will update all the rows with the latest column count.
        /// </summary>
        public void UpdateColumnCount() {
            for (int lop = 0; lop < Count; lop++) {
                RowNavigate itemRowNavigate = this[lop];
                itemRowNavigate.UpdateColumnCount();
                // Assigning to itself reclamps the index against the current row count, and saves
                // and reloads only when the clamped value differs.
                itemRowNavigate._RowNumber = itemRowNavigate._RowNumber;
            } //for
        } //Method ~ End

        /// <summary>
        /// This method will fire off the navigate change to all items.
        /// </summary>
        public void FireCurrentChanged() {
            for (int lop = 0; lop < Count; lop++) {
                this[lop].FireCurrentChanged();
            } //for
        } //Method ~ End

        /// <summary>
        /// Setting the owner also builds the editor's cells, so a new editor is sized to the
        /// columns at once.
        /// </summary>
        protected override void OnItemAdded(RowNavigate tModelView) {
            tModelView.Owner = this;
            base.OnItemAdded(tModelView);
        } //Method ~ End

        protected override void OnItemRemoving(RowNavigate tModelView) {
            tModelView.Owner = null;
            base.OnItemRemoving(tModelView);
        } //Method ~ End

        /// <summary>
        /// Detaching each editor clears its cells before the list itself is emptied.
        /// </summary>
        protected override void OnListClearing() {
            for (int lop = 0; lop < Count; lop++) {
                this[lop].Owner = null;
            } //for
            base.OnListClearing();
        }

        //-- Properties

        /// <summary>
        /// This method increase the change count value.
        /// </summary>
        internal void _IncChangeCount() {
            ChangeCount++;
        }

        public WindowPagePerRowModel Owner => _windowOwner;

        /// <summary>
        /// Null when there is no window model; row editors treat that as having no rows.
        /// </summary>
        internal View ViewEdit => _windowOwner?.ViewEdit;

        //-- Destructors

    } //Class ~ End
} //Namespace ~ End
