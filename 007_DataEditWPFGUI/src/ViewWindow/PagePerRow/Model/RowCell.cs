using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Model {
    /// <summary>
    /// A single cell value of an edited row.
    /// </summary>
    public class RowCell : NotificationObject {

        /// <summary>
        /// Starts empty rather than null, so a new cell reads as blank text.
        /// </summary>
        string _strValue = string.Empty;
        RowCellCollection _owner;

        public RowCell() {
        }

        public string Value {
            get { return _strValue; }
            set {
                // The owner counts a change only when the value really differs, so setting the
                // same text twice counts once.
                if (this.SetAndNotify(ref _strValue, value, "Value"))
                    _owner?._IncChangeCount();
            }
        }

        public RowCellCollection Owner {
            get { return _owner; }
            internal set { _owner = value; }
        } //Property ~ End

        /// <summary>
        /// Falls back to an empty string if Value was set to null.
        /// </summary>
        public override string ToString() {
            return Value ?? "";
        }
    } //Class ~ End
} //Namespace ~ End
