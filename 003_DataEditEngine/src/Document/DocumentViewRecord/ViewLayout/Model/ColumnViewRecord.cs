using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model
{
    /// <summary>
    /// Holds view based information on TextStoreEditable.Column
    /// </summary>
    public class ColumnViewRecord : IColumnViewRecord
    {
        private ColumnViewRecordCollection? _viewCollection = null;
        // the rule to select the column(s) to be applied
        private ColumnMatch _selectMatch = ColumnMatch.Does;
        private ColumnComparision _selectComparision = ColumnComparision.Equal;
        private string _selectExpression = string.Empty;

        private ColumnPosition _placementPosition = ColumnPosition.Layout;
        private int _placementOffset = 0;

        private TextType _columnType = TextType.Text_unknown;
        private int? _viewWidth = null;
        /// <summary>
        /// A new record is visible and has no fixed width, so the view's default width applies.
        /// </summary>
        private bool _viewVisible = true;

        public ColumnViewRecord() { }

        /// <summary>
        /// Captures a column as it currently appears in a view; the column name becomes the
        /// selection expression, and a null or empty name becomes an empty expression.
        /// </summary>
        public ColumnViewRecord(ColumnView colView)
        {
            _selectExpression = GetColumnName(colView.Column);
            _columnType = colView.Column.ColumnType;
            _viewVisible = colView.Visible;
            // An explicit Layout offset is recorded only for a column shown away from its source
            // ordinal; otherwise the offset stays 0. For example, ordinal 2 shown at index 5
            // stores offset 5.
            if (colView.Index != colView.Column.Ordinal)
            {
                _placementPosition = ColumnPosition.Layout;
                _placementOffset = colView.Index;
            }
        }

        /// <summary>
        /// Get or Sets how we define we match to ColumnName
        /// </summary>
        public ColumnMatch SelectMatch
        {
            get => _selectMatch;
            set { _selectMatch = value; }
        }

        /// <summary>
        /// Get or Sets the Comparision to use when matching the Name to the SelectExpresion
        /// </summary>
        public ColumnComparision SelectComparision
        {
            get => _selectComparision;
            set { _selectComparision = value; }
        }
        /// <summary>
        /// Gets or Sets a description or expression of how we expect the column(s) to be as defined by the Comparision and Match
        /// </summary>
        public string SelectExpression
        {
            get => _selectExpression;
            set { _selectExpression = value; }
        }

        public ColumnPosition PlacementPosition
        {
            get => _placementPosition;
            set { _placementPosition = value; }
        }

        /// <summary>
        /// Get orSets the Ordinal offset when adding column(s) to the View Layout
        ///  Source - relative to the source ordinal position
        ///  Start - relative to the start of the view columns
        ///          but is either visible or otherwise added to the view columns
        ///  End - relative to the end of the view columns
        ///          but is either visible or otherwise added to the view columns
        ///  Layout - explicit position within the view columns
        /// </summary>
        public int PlacementOffset
        {
            get => _placementOffset;
            set { _placementOffset = value; }
        }

        /// <summary>
        /// Gets or ets an indication of the Text Type
        /// </summary>
        public TextType ColumnType
        {
            get => _columnType;
            set { _columnType = value; }
        }

        /// <summary>
        /// Gets or Sets an absolute visual width in development independent pixel (dip) units
        /// If null it is using the default calculated width of the view
        /// </summary>
        public int? ViewWidth
        {
            get => _viewWidth;
            set { _viewWidth = value; }
        }

        /// <summary>
        /// Gets or Sets the visibilty of the Grid Column
        /// </summary>
        public bool ViewVisible
        {
            get => _viewVisible;
            set { _viewVisible = value; }
        }

        /// <summary>
        /// The owning collection sets this on add and load and clears it on remove and clear;
        /// passing the current owner again does nothing.
        /// </summary>
        internal void SetOwner(ColumnViewRecordCollection? viewCollection)
        {
            if (!object.Equals(_viewCollection, viewCollection))
            {
                _ = _viewCollection;
                _viewCollection = viewCollection;
                _ = _viewCollection;
            }
        }

        /// <summary>
        /// Returns an empty string for a null column or a null or empty name, so the expression is
        /// never null.
        /// </summary>
        private string GetColumnName(Column colView)
        {
            if (string.IsNullOrEmpty(colView?.Name))
            {
                return string.Empty;
            }
            return colView.Name;
        }
    }
}
