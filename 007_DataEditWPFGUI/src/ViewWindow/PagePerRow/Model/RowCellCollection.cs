using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.Runtime.CompilerServices;
using System.Windows;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Model {
    /// <summary>
    /// The collection of cells of an edited row.
    /// </summary>
    public class RowCellCollection : BoundCollection<RowCell> {
        //-- Constants & Static Readonlys

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 
        readonly RowNavigate _rowNavigate;

        //-- Constructors
        public RowCellCollection(RowNavigate rowNavigate)
            : base() {
            _rowNavigate = rowNavigate;
        }

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public  
        public string[] GetValues() {
            // Values are returned in column order, one per cell; an empty row gives an empty
            // array.
            string[] values = new string[Count];
            for (int lop = 0; lop < Count; lop++) {
                values[lop] = this[lop].Value;
            }//for
            return values;
        }//m

        /// <summary>
        /// Called once a row is loaded or saved, so HasChanged reports only edits made since then.
        /// </summary>
        public void ResetChanged() {
            ChangeCount = 0;
        }//Method ~ End

        /// <summary>
        /// Grows or shrinks from the end, so existing cells keep their values and position; zero
        /// columns clears all cells.
        /// </summary>
        public void SetColumnCount(int numberColumns) {
            while (Count < numberColumns) {
                Add(new RowCell());
            } //while
            while (Count > numberColumns) {
                RemoveAt(Count - 1);
            }//while
        }
        //-- Properties

        internal bool HasChanged() {
            return ChangeCount > 0;
        }

        public RowNavigate Parent => _rowNavigate;

        /// <summary>
        /// The cell needs its owner before any edit so its change counting reaches this collection.
        /// </summary>
        protected override void OnItemAdded(RowCell tModelView) {
            tModelView.Owner = this;
            base.OnItemAdded(tModelView);
        }

        /// <summary>
        /// Detaching stops a removed cell from raising the change count of a row it no longer
        /// belongs to.
        /// </summary>
        protected override void OnItemRemoving(RowCell tModelView) {
            tModelView.Owner = null;
            base.OnItemRemoving(tModelView);
        }

        /// <summary>
        /// Owners are cleared before the base clears the list, while the items can still be
        /// indexed.
        /// </summary>
        protected override void OnListClearing() {
            for (int lop = 0; lop < Count; lop++) {
                this[lop].Owner = null;
            }//for
            base.OnListClearing();
        }

        /// <summary>
        /// This method increase the change count value.
        /// </summary>
        internal void _IncChangeCount() {
            // Every cell edit also notifies the window model, so the window learns of any edit in
            // any editor.
            ChangeCount++;
            _rowNavigate.Owner?.Owner?._CellChanged();
        }


        //-- Destructors

    } //Class ~ End
} //Namespace ~ End
