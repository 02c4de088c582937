/*
 * Model for the main document view, which has no state of its own beyond the shared base.
 */
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
	public class ViewMainModel : ViewBaseModel<DocumentViewMain>
	{
		public ViewMainModel(IPageDocument document, DocumentViewMain viewCurrent)
			: base(document, viewCurrent)
		{
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}


		public override DataViewType ViewType => DataViewType.Main;

		/// <summary>
		/// Applies only the shared part of the record.
		/// </summary>
		public override void Initialise(ViewSetRecordShared viewRecord)
		{
			ViewRecord_ApplyRecord(viewRecord);
		}

		public override ViewSetRecordShared GetRecord()
		{
			// The record carries only the shared view data, because the main view has nothing else
			// to save.
			var presenter = new ViewSetRecordShared();

			return ViewRecord_ApplyPresenter(presenter);
		}

	}
}
