/*
 * Backs a panel that edits one or more LayoutEditItem columns at once. Assigning Columns fills
 * each panel property from the selected items, showing a shared value or a null placeholder when
 * they differ, while a loading flag keeps that fill from writing back. After that, each panel
 * setter that sees a change copies the new value into every selected item, whose own setters then
 * raise notifications and count the edit.
 */
namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.View
{
    using DataEdit.Engine.Document.DocumentViewRecord.Constant;
    using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Model;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
    using System.Collections.Generic;
    using System.Linq;

    public class ViewLayout_EditModel : ViewLayout_BaseModel
    {
        #region Fields

        /// <summary>
        /// The selected items; every panel field mirrors this array.
        /// </summary>
        private LayoutEditItem[] _columnsEdit;
        private ColumnMatch? _selectMatch;
        private ColumnComparision? _selectComparision;
        private string _selectExpression;
        private ColumnPosition? _placementPosition;
        private int? _placementOffset;
        private TextType? _columnType;
        private int? _viewWidth;
        /// <summary>
        /// Nullable so that a mixed selection of visible and hidden items can show neither state.
        /// </summary>
        private bool? _viewVisible;
        /// <summary>
        /// True while Columns fills the panel, so the setters only store values and do not push
        /// them back to the items.
        /// </summary>
        private bool _loading;

        #endregion Fields

        #region Constructors

        public ViewLayout_EditModel()
        {
            Title = "Edit Column Rule";
        }

        #endregion Constructors

        #region Properties

        public LayoutEditItem[] Columns
        {
            get { return _columnsEdit; }
            set
            {
                // Arrays compare by reference, so reassigning the same array does not reload. The
                // new array must not be null, since each Select enumerates it.
                if (!Equals(_columnsEdit, value))
                {
                    _columnsEdit = value;
                    try
                    {
                        _loading = true;

                        // For an empty array, every field keeps its previous value, because
                        // UpdateMultiField returns before setting anything.
                        UpdateMultiField(this, nameof(SelectMatch), _columnsEdit.Select(r => r.SelectMatch), default);
                        UpdateMultiField(this, nameof(SelectComparision), _columnsEdit.Select(r => r.SelectComparision), default);
                        UpdateMultiField(this, nameof(SelectExpression), _columnsEdit.Select(r => r.SelectExpression), null);
                        UpdateMultiField(this, nameof(PlacementPosition), _columnsEdit.Select(r => r.PlacementPosition), default);
                        UpdateMultiField(this, nameof(PlacementOffset), _columnsEdit.Select(r => r.PlacementOffset), default(int?));
                        UpdateMultiField(this, nameof(ColumnType), _columnsEdit.Select(r => r.ColumnType), default);
                        UpdateMultiField(this, nameof(ViewWidth), _columnsEdit.Select(r => r.ViewWidth), default(int?));
                        // Visibility is lifted to bool? so that a mixed selection can fall back to
                        // null.
                        UpdateMultiField(this, nameof(ViewVisible), _columnsEdit.Select(r => (bool?)r.ViewVisible), default(bool?));
                    }
                    finally { _loading = false; }

                    // Raised after the fields are filled, so listeners see the new Columns with
                    // matching panel values already in place.
                    RaisePropertyChanged(nameof(Columns));
                }
            }
        }

        public ColumnMatch? SelectMatch
        {
            get { return _selectMatch; }
            set
            {
                // Columns must be set before a change here, because the write-back enumerates
                // _columnsEdit.
                if (SetAndNotify(ref _selectMatch, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(SelectMatch), value);
            }
        }

        public ColumnComparision? SelectComparision
        {
            get { return _selectComparision; }
            set
            {
                if (SetAndNotify(ref _selectComparision, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(SelectComparision), value);
            }
        }

        public string SelectExpression
        {
            get { return _selectExpression; }
            set
            {
                if (SetAndNotify(ref _selectExpression, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(SelectExpression), value);
            }
        }

        public ColumnPosition? PlacementPosition
        {
            get { return _placementPosition; }
            set
            {
                if (SetAndNotify(ref _placementPosition, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(PlacementPosition), value);
            }
        }

        public int? PlacementOffset
        {
            get { return _placementOffset; }
            set
            {
                if (SetAndNotify(ref _placementOffset, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(PlacementOffset), value);
            }
        }

        public TextType? ColumnType
        {
            get { return _columnType; }
            set
            {
                if (SetAndNotify(ref _columnType, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(ColumnType), value);
            }
        }

        public int? ViewWidth
        {
            get { return _viewWidth; }
            set
            {
                // Cleans with the item's own rule so the panel and the items hold the same clamped
                // width.
                value = LayoutEditItem.CleanWidth(value);

                if (SetAndNotify(ref _viewWidth, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(ViewWidth), value);
            }
        }
        public bool? ViewVisible
        {
            get { return _viewVisible; }
            set
            {
                // A null choice is written to the items as false, since they store a plain bool.
                if (SetAndNotify(ref _viewVisible, value))
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(ViewVisible), value.GetValueOrDefault());
            }
        }
        #endregion Properties
    }
}
