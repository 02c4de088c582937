/*
 * A view model for one row editor. It holds a zero-based row index into the window's view and a
 * RowCellCollection with one cell per view column. Loading, saving and showing of rows are
 * delegated to the window model reached through the owning RowNavigateCollection. Moving to
 * another row, by CommandMove or RowNumber, first saves the cells to the old row, then loads the
 * new row and asks the window to show it. Indexes are clamped by CleanRow, and the editor is
 * editable only while it is the window's current editor.
 */
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using System;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Model {

    /// <summary>
    /// A row editor that navigates between the rows of the view.
    /// </summary>
    public class RowNavigate : BaseViewModel {
        //-- Constants & Static Readonlys

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 
        RowNavigateCollection _navOwner;
        /// <summary>
        /// Exists only while an owner is set; it is created and replaced by the Owner setter.
        /// </summary>
        RowCellCollection _rowCells;
        RelayCommand _relayCmdMove;
        /// <summary>
        /// Zero-based index into ViewEdit.Rows; null means no row, for example when the view is
        /// missing or empty.
        /// </summary>
        int? _rowNumber = 0;

        //-- Constructors
        public RowNavigate() { }

        protected override void DisposeObject() {
            base.DisposeObject();
        }

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public  
        public void UpdateColumnCount() {
            // A detached editor has no column source, so there is nothing to resize.
            if (_navOwner == null) return;
            _rowCells.SetColumnCount(_navOwner.Owner.ViewColumns.Count);
            // Reloads the row so that cells added by the resize hold the row's current values.
            _navOwner.Owner?._LoadRow(this, _rowNumber, _rowCells);
        } //Method ~ End

        /// <summary>
        /// This method will save the current row.
        /// </summary>
        public void SaveRow() {
            _navOwner.Owner?._SaveRow(this, _rowNumber, _rowCells);
        }

        /// <summary>
        /// This method will load the current row.
        /// </summary>
        public void LoadRow() {
            // Assigning through _RowNumber saves and reloads if clamping changes the index; the
            // explicit load after it refreshes the cells even when the index stays the same.
            _RowNumber = CleanRow(_rowNumber);
            _navOwner.Owner?._LoadRow(this, _rowNumber, _rowCells);
        }

        /// <summary>
        /// This method will fire the current view changed.
        /// </summary>
        public void FireCurrentChanged() {
            RaisePropertyChanged("IsCurrent");
            RaisePropertyChanged("IsReadOnly");
            if (IsCurrent) {
                _navOwner?.Owner?._ShowRow(_rowNumber);
            }
        }

        //-- Properties
        public RowNavigateCollection Owner {
            get { return _navOwner; }
            internal set {
                // Acts only on a real change of owner; the old cells are cleared and dropped so
                // their edits no longer reach the previous window.
                if (!Equals(_navOwner, value)) {
                    if (_rowCells != null) {
                        _rowCells.Clear();
                        _rowCells = null;
                    } //if
                    _navOwner = value;
                    if (_navOwner != null) {
                        _rowCells = new RowCellCollection(this);
                        // The new cells are sized to the new owner's view column count.
                        _rowCells.SetColumnCount(_navOwner.Owner.ViewColumns.Count);
                    } //if
                    RaisePropertyChanged("Owner");
                } //if
            }
        }

        public int? RowNumber {
            // The public value is one-based, so internal index 0 is shown as 1; null stays null.
            get { return _rowNumber == null ? null : _rowNumber + 1; }
            set {
                if (value == null)
                    _RowNumber = null;
                else
                    _RowNumber = value.Value - 1;
            }
        } //Property ~ End

        internal int? _RowNumber {
            get { return _rowNumber; }
            set {
                // Clamp before comparing: with 10 rows, setting 15 becomes 9, and if the editor is
                // already on 9 nothing is saved or reloaded.
                value = CleanRow(value);
                if (!Equals(value, _rowNumber)) {
                    //Save the row before changing
                    if (_rowNumber != null)
                        _navOwner?.Owner?._SaveRow(this, _rowNumber, _rowCells);
                    _rowNumber = value;
                    //Setup the new active row
                    if (_rowNumber != null) {
                        _navOwner?.Owner?._LoadRow(this, _rowNumber, _rowCells);
                        _navOwner?.Owner?._ShowRow(_rowNumber);
                    }
                    RaisePropertyChanged("RowNumber");
                } //if
            }
        }

        public RowCellCollection RowCells => _rowCells;

        public bool IsReadOnly {
            get {
                if (IsCurrent) {
                    // The current editor follows the window's ReadOnly flag and falls back to
                    // read-only when there is no window.
                    return _navOwner?.Owner?.ReadOnly ?? true;
                } else {
                    return true;
                }
            }
        }

        /// <summary>
        /// Reference comparison with the window's current editor, so at most one editor in a window
        /// reports true.
        /// </summary>
        public bool IsCurrent => _navOwner?.Owner?.RowCurrent == this;

        public int ChangeCount => _rowCells.ChangeCount;

        public ICommand CommandMove {
            get {
                return _relayCmdMove ?? (_relayCmdMove = new RelayCommand(p => ActionMove(p), p => ActionCanMove(p)));
            }
        }

        void ActionMove(object objParam) {
            if (_rowCells == null) return;
            if (_navOwner?.ViewEdit == null) return;
            if (_navOwner.ViewEdit.Rows.Count == 0) return;
            // Parameters other than the four names below match no case, so the move does nothing.
            string parameter = objParam.GetParameter<string>(string.Empty);
            switch (parameter) {
                case "first": _RowNumber = 0; break;
                // From no row, "prev" goes to the last row; from row 0 it asks for -1, which
                // CleanRow clamps back to 0, leaving the index unchanged.
                case "prev": _RowNumber = _rowNumber == null ? _navOwner.ViewEdit.Rows.Count - 1 : _rowNumber.Value - 1; break;
                case "next": _RowNumber = _rowNumber == null ? 0 : _rowNumber.Value + 1; break;
                case "last": _RowNumber = _navOwner.ViewEdit.Rows.Count - 1; break;
            } //switch
        } //Method ~ End

        bool ActionCanMove(object objParam) {
            if (_rowCells == null) return false;
            if (_navOwner?.ViewEdit == null) return false;
            if (_navOwner.ViewEdit.Rows.Count == 0) return false;
            // With no row selected, every move reports enabled, whatever the parameter.
            if (_rowNumber == null) return true;
            string parameter = objParam.GetParameter<string>(string.Empty);
            switch (parameter) {
                case "first": return _rowNumber.Value > 0;
                case "prev": return _rowNumber.Value > 0;
                // With 10 rows, "next" and "last" are disabled at index 9, and "first" and "prev"
                // are disabled at index 0.
                case "next": return _rowNumber.Value < _navOwner.ViewEdit.Rows.Count - 1;
                case "last": return _rowNumber.Value < _navOwner.ViewEdit.Rows.Count - 1;
            } //switch
            return false;
        } //Method ~ End

        /// <summary>
        /// This method will turn any invalid row index into a valid one.
        /// </summary>
        int? CleanRow(int? rowNumber) {
            // Without a view, or with an empty view, there is no valid row, so the result is null.
            if (_navOwner?.ViewEdit == null) return null;
            if (_navOwner.ViewEdit.Rows.Count == 0) return null;
            // Null counts as 0 and the value is clamped to the range 0 to Count-1; with 10 rows,
            // -3 gives 0 and 12 gives 9.
            return Math.Min(Math.Max(rowNumber ?? 0, 0), _navOwner.ViewEdit.Rows.Count - 1);
        }//m


        //-- Destructors

    } //Class ~ End
} //Namespace ~ End
