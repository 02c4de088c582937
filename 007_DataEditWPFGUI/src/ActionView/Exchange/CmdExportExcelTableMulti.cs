/*
 * Writes the data tables of the container's pages into one Excel target, one sheet per document,
 * with progress shown through the monitor. ExecuteAsync opens the target, fills each sheet row by
 * row, and copies the target's truncated-cell count into a field. Execute builds the result
 * message from that field, so it can only warn about truncation after ExecuteAsync has run. With
 * the boolean parameter false, only the page holding the context's document is exported.
 */
using System;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.IO.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using System.ComponentModel;
using DataApp.Shared.Engine.ExchangeEdit.Target;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;


namespace DataEdit.WPFGUI.ActionView.Exchange
{
	/// <summary>
	/// Export document into Excel spreadsheet - multiple sheets
	/// </summary>
	[DisplayName("Export to Excel")]
	public class CmdExportExcelTableMulti : CmdActionAsyncBase
	{
		/// <summary>
		/// Copied from the target once all sheets are written, and read by Execute to decide
		/// whether to add a warning.
		/// </summary>
		private int _cellTruncatedCount;

		public CmdExportExcelTableMulti()
		{ 
			MemoryClean = true; 
		}

		/// <summary>
		/// Handed to the Excel target when it is created; if it is never set, null is passed.
		/// </summary>
		public System.Globalization.CultureInfo Region { get; set; }

		public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
		{
			IDocumentView page = context.Presenter as IDocumentView;
			// Without "all" only the current document is exported.
			bool all = objParams.GetParameter(false);
			IReportSource table;
			var target = new TargetExcelMulti(Region);

			monitor.SetMessageTemplate("Preparing Excel");
			try
			{
				// The target is opened once, before any sheet is opened.
				target.Open();

				foreach(IPage containerPage in page.DocumentContainer.Pages)
				{
					var pageData = containerPage as IPageData;
					// Cancelling stops before the next page, and sheets already written stay in
					// the target.
					if(!monitor.Running) break;

					// Pages that are not IPageData are skipped, and so is any page whose document
					// differs from the context's document when "all" is false.
					if(pageData != null && (all || pageData.DataDocument == context.Document))
					{
						table = 
							pageData.DataDocument.DocumentTable;
						string strSheetName = pageData.DataDocument.Name;
						strSheetName = CompressionHelper.RemoveCompressedExtension(strSheetName);
						// GetFileNameWithoutExtension drops any folder and the last extension, so
						// for example "data\orders.csv" becomes the sheet name "orders".
						strSheetName = System.IO.Path.GetFileNameWithoutExtension(strSheetName);
						monitor.SetMessageTemplate("Exporting Excel '" + strSheetName + "' row <%TaskPosition%>");

						// The progress range is reset for each sheet to that table's row count.
						monitor.Initialise(table.Rows.Count);

						target.OpenSheet(strSheetName, table.Columns);

						int iterRow = 0;
						while((iterRow < table.Rows.Count) && monitor.Running)
						{
							// Write row
							target.WriteRow(table.Columns, table.Rows[iterRow]);

							iterRow++;
							monitor.UpdateProgress(iterRow);
						}
					}
				}

				_cellTruncatedCount = target.CellTruncatedCount;

				monitor.SetMessageTemplate("Tidying up");
				// A cancelled run leaves monitor.Running false, so the target is closed with
				// false.
				target.Close(monitor.Running);
			}
			catch
			{
				// On any exception the target is still closed, with false, and the exception is
				// rethrown with its stack intact.
				target.Close(false);

				throw ;
			}
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			string message = "Export Complete";
			// The warning and the Information level are added only when at least one cell was
			// truncated; otherwise the level is left unchanged.
			if(_cellTruncatedCount > 0)
			{
				message += string.Format("\nWARNING: {0} cells truncated", _cellTruncatedCount);
				ResultLevel = MessageLevel.Information;
			}
			ResultMessage = message;

			return null;
		}

		public void Abandon()
		{
		}
	}
}
