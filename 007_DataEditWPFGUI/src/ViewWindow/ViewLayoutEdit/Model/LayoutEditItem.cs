/*
 * Represents one column rule while it is being edited, holding nullable settings a form can bind
 * to. Each real change raises property notifications and reports to the owning
 * LayoutEditItemCollection through _IncChangeCount. The same settings are also exposed as
 * IColumnViewRecord, whose explicit members replace nulls with fixed fallbacks so code reading the
 * record sees concrete values. The item's position in its owner is computed lazily and cached
 * until the collection calls RefreshOrdinal. The derived properties ComparisionSymbol and
 * ViewHidden are re-announced by the setters they depend on.
 */
namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Model
{
    using DataEdit.Engine.Document.DocumentViewRecord.Constant;
    using DataEdit.Engine.Document.DocumentViewRecord.Helper;
    using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
    using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface;
    using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
    using WelmeLio.Core.Common;
    using WelmeLio.Core.MVVM.ViewModelList;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
    using System;

    public class LayoutEditItem : NotificationObject, IColumnViewRecord
    {
        #region Fields

        private LayoutEditItemCollection _owner;
        /// <summary>
        /// Cached index of this item in its owner; -1 means it has not been computed yet.
        /// </summary>
        private int _nOrdinal;
        private ColumnMatch? _selectMatch;
        private ColumnComparision? _selectComparision;
        private string _selectExpression;
        private ColumnPosition? _placementPosition;
        private int? _placementOffset;
        private TextType? _columnType;
        private int? _viewWidth;
        private bool _viewVisible;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates a rule for the given name with defaults: Does/Equal matching, default position,
        /// offset 0, Text type, no fixed width, and visible. No owner is set here, so Ordinal stays
        /// -1 until one is assigned.
        /// </summary>
        public LayoutEditItem(string name)
        {
            _nOrdinal = -1;
            _selectMatch = ColumnMatch.Does;
            _selectComparision = ColumnComparision.Equal;
            _selectExpression = name;
            _placementPosition = default(ColumnPosition);
            _placementOffset = 0;
            _columnType = TextType.Text;
            _viewWidth = null;
            _viewVisible = true;
        }

        /// <summary>
        /// Copies every setting of column except its expression, which becomes name; column must
        /// not be null. The ordinal cache starts again at -1 and is not copied.
        /// </summary>
        public LayoutEditItem(string name, LayoutEditItem column)
        {
            _nOrdinal = -1;
            _selectMatch = column.SelectMatch;
            _selectComparision = column.SelectComparision;
            _selectExpression = name;
            _placementPosition = column.PlacementPosition;
            _placementOffset = column.PlacementOffset;
            _columnType = column.ColumnType;
            _viewWidth = column.ViewWidth;

            _viewVisible = column.ViewVisible;
        }

        /// <summary>
        /// Builds an editable copy of a stored ColumnViewRecord, including its expression.
        /// </summary>
        public LayoutEditItem(ColumnViewRecord column)
        {
            _nOrdinal = -1;
            _selectMatch = column.SelectMatch;
            _selectComparision = column.SelectComparision;
            _selectExpression = column.SelectExpression;
            _placementPosition = column.PlacementPosition;
            _placementOffset = column.PlacementOffset;
            _columnType = column.ColumnType;
            _viewWidth = column.ViewWidth;

            _viewVisible = column.ViewVisible;
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// One-based position for display; it shows 0 while Ordinal is still -1.
        /// </summary>
        public int OrdinalDisp
        {
            get { return Ordinal + 1; }
        }
        public int Ordinal
        {
            get
            {
                // Computes the index once and then caches it. With no owner, or when IndexOf
                // returns -1, the value stays -1 and the lookup is repeated on the next read.
                if (_nOrdinal == -1)
                    if (_owner != null)
                        _nOrdinal = _owner.IndexOf(this);
                return _nOrdinal;
            }
        }

        public ColumnMatch? SelectMatch
        {
            get { return _selectMatch; }
            set
            {
                // Only a real change counts as an edit. The symbol is re-announced because it is
                // derived from both the match and the comparison.
                if (SetAndNotify(ref _selectMatch, value))
                {
                    _owner?._IncChangeCount(this);
                    RaisePropertyChanged(nameof(ComparisionSymbol));
                }
            }
        }

        public ColumnComparision? SelectComparision
        {
            get { return _selectComparision; }
            set
            {
                if (SetAndNotify(ref _selectComparision, value))
                {
                    _owner?._IncChangeCount(this);
                    RaisePropertyChanged(nameof(ComparisionSymbol));
                }
            }
        }
        public string ComparisionSymbol
        {
            get
            {
                // Reads through the interface view so that unset values become the fallbacks below
                // before the symbol is looked up.
                IColumnViewRecord record = this;
                return ViewLayoutRecordExtensions.ComparisonSymbol(record.SelectMatch, record.SelectComparision);
            }
        }
        public string SelectExpression
        {
            get { return _selectExpression; }
            set
            {
                if (SetAndNotify(ref _selectExpression, value))
                    _owner?._IncChangeCount(this);
            }
        }

        public ColumnPosition? PlacementPosition
        {
            get { return _placementPosition; }
            set
            {
                if (SetAndNotify(ref _placementPosition, value))
                    _owner?._IncChangeCount(this);
            }
        }

        public int? PlacementOffset
        {
            get { return _placementOffset; }
            set
            {
                if (SetAndNotify(ref _placementOffset, value))
                    _owner?._IncChangeCount(this);
            }
        }

        public TextType? ColumnType
        {
            get { return _columnType; }
            set
            {
                if (SetAndNotify(ref _columnType, value))
                    _owner?._IncChangeCount(this);
            }
        }

        public int? ViewWidth
        {
            get { return _viewWidth; }
            set
            {
                // Clamps before comparing. For example, setting 5 stores 10, and a later set to 8
                // also yields 10, so it raises nothing and counts no edit.
                value = CleanWidth(value);
                if (SetAndNotify(ref _viewWidth, value))
                    _owner?._IncChangeCount(this);
            }
        }

        public bool ViewVisible
        {
            get { return _viewVisible; }
            set
            {
                if (SetAndNotify(ref _viewVisible, value))
                {
                    _owner?._IncChangeCount(this);
                    // ViewHidden has no field of its own, so its binding is refreshed here.
                    RaisePropertyChanged(nameof(ViewHidden));
                }
            }
        }

        public bool ViewHidden
        {
            get { return !_viewVisible; }
        }

        /// <summary>
        /// Only code in this assembly can assign the owner.
        /// </summary>
        public LayoutEditItemCollection Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>
        /// The explicit record members map an unset (null) value to the enum's zero value, or to
        /// Source for the position and 0 for the offset.
        /// </summary>
        ColumnMatch IColumnViewRecord.SelectMatch
        {
            get { return _selectMatch ?? 0; }
        }

        ColumnComparision IColumnViewRecord.SelectComparision
        {
            get { return _selectComparision ?? 0; }
        }

        ColumnPosition IColumnViewRecord.PlacementPosition
        {
            get { return _placementPosition ?? ColumnPosition.Source; }
        }

        int IColumnViewRecord.PlacementOffset
        {
            get { return _placementOffset ?? 0; }
        }

        TextType IColumnViewRecord.ColumnType
        {
            get { return _columnType ?? 0; }
        }

        #endregion Properties

        #region Methods

        public override string ToString()
        {
            // Shows the zero-based Ordinal, unlike OrdinalDisp.
            return string.Format("{0} - {1}", Ordinal, SelectExpression);
        }

        /// <summary>
        /// Keeps a width within 10..2500 and passes null (no fixed width) through unchanged: 5
        /// becomes 10, 3000 becomes 2500, and 300 stays 300.
        /// </summary>
        public static int? CleanWidth(int? value)
        {
            if (value != null)
            {
                value = Math.Max(10, value.Value);
                value = Math.Min(2500, value.Value);
            }
            return value;
        }

        /// <summary>
        /// Clears the cached index after the owner's order changes so that the next read recomputes
        /// it. If the index was never computed, there is nothing to clear or re-announce.
        /// </summary>
        internal void RefreshOrdinal()
        {
            if (_owner == null) return;
            if (_nOrdinal == -1) return;
            _nOrdinal = -1;
            RaisePropertyChanged(nameof(OrdinalDisp));
        }

        #endregion Methods
    }
}
