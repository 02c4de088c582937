using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Model {
    /// <summary>
    /// The column header collection class
    /// </summary>
    public class ColumnHeaderCollection : BoundItemCollection<Column, ColumnHeader> {
        //-- Constants & Static Readonlys

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 

        //-- Constructors
        public ColumnHeaderCollection(Func<Column, ColumnHeader> funcCreateDest)
            : base(funcCreateDest) {
            //Do Nothing
        } //Constructor ~ End

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public
        public int IndexOf(string strName) {
            // Linear scan that returns the first header whose name matches under the current
            // culture, so for duplicate names only the first is found.
            for (int lop = 0; lop < Count; lop++) {
                if (string.Compare(this[lop].Model.Name, strName, StringComparison.CurrentCulture) == 0)
                    return lop;
            }//for
            // No match, including when the collection is empty, returns -1.
            return -1;
        } //Method ~ End

        /// <summary>
        /// Headers keep no back reference of their own here, so adding only defers to the base.
        /// </summary>
        protected override void OnItemAdded(ColumnHeader tModelView) {
            base.OnItemAdded(tModelView);
        } //Method ~ End

        protected override void OnItemRemoving(ColumnHeader tModelView) {
            base.OnItemRemoving(tModelView);
        } //Method ~ End

        /// <summary>
        /// The loop has an empty body, so clearing behaves the same as the base.
        /// </summary>
        protected override void OnListClearing() {

            for (int lop = 0; lop < Count; lop++) {
            } //for

            base.OnListClearing();
        }

        //-- Properties
        /// <summary>
        /// This method increase the change count value.
        /// </summary>
        internal void _IncChangeCount() {
            // Raises the change count so that bindings watching it can react.
            ChangeCount++;
        }


        //-- Destructors

    } //Class ~ End
} //Namespace ~ End
