/*
 * Wraps one shared view-set record as a checkable list item and picks the text shown for it. The
 * wrapped record is the base class's Model, which ViewRecord exposes again.
 */
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace DataEdit.WPFGUI.ViewWindow.ViewSetSelect.Model
{
    public class DataViewItem : ItemCheck<ViewSetRecordShared>
    {
        public DataViewItem(ViewSetRecordShared viewRecord)
            : base(viewRecord)
        {
        }

        public ViewSetRecordShared ViewRecord => this.Model;

        /// <summary>
        /// Falls back in order: ManualName, then Description, then the ViewType name. For example,
        /// a ManualName of only spaces and a Description of "Plan" gives "Plan".
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.Model.ManualName))
                {
                    return this.Model.ManualName;
                }

                if (!string.IsNullOrWhiteSpace(this.Model.Description))
                {
                    return this.Model.Description;
                }

                return this.Model.ViewType.ToString();
            }
        }
    }
}
