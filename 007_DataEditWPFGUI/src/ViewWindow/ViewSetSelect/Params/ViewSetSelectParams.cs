/*
 * Carries the dialog's prompt text, the views to offer, and the collection that receives the
 * chosen ones.
 */
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;

namespace DataEdit.WPFGUI.ViewWindow.ViewSetSelect.Params
{
    public class ViewSetSelectParams
    {
        public string Message { get; set; }

        public ViewSetRecordCollection SourceViews { get; set; }

        public ViewSetRecordCollection SelectedViews { get; set; }
    }
}
