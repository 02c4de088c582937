/*
 * Backs the side panel that lists which cleaning rules changed a selected preview cell. The
 * cleaner handles and job rules are set through properties. SetCell asks the preview table's
 * change monitor for the change IDs recorded on the cell's column, row and cell, and adds each
 * cleaner's matching column, row and cell operators to three bound collections. SetCell only
 * appends and ClearCell empties them, so results from earlier cells stay until ClearCell runs. A
 * status message, with a flag telling whether it is empty, reports an empty result or gives
 * guidance.
 */
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using DataStream.Engine.Job;
using DataStream.WPFGUI.WindowView.Preview.PreviewStore;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.WPFGUI.Model;
using DataStream.WPFGUI.WindowView.Preview.Interface;
using DataStream.WPFGUI.WindowView.Preview.Model;
using DataStream.Engine.Job.CleanerManagement;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataStream.WPFGUI.WindowView.Preview.PanelsSide
{
	public class PanelCellChangesModel : BaseComponentViewModel, ISidePanelCellChanges
	{
		#region Fields

		private JobRules _jobRules;
		/// <summary>
		/// These are the cleaners whose operators SetCell searches. While this is null, SetCell
		/// returns false without touching the collections.
		/// </summary>
		private OpenCleanerHandle[] _cleanerHandles;
		/// <summary>
		/// Each CellChange pairs a matched operator with the cleaner reference found for its
		/// cleaner. Column-, row- and cell-level matches are kept in separate collections.
		/// </summary>
		private readonly BoundCollection<CellChange> _viewOperationColumnRules;
		private readonly BoundCollection<CellChange> _viewOperationRowRules;
		private readonly BoundCollection<CellChange> _viewOperationCellRules;
		private string _statusMessageCellPreview = string.Empty;

		#endregion

		#region Constructor

		public PanelCellChangesModel(ZoneBase modelZone)
			: base(modelZone)
		{
			_viewOperationColumnRules = new BoundCollection<CellChange>();
			_viewOperationRowRules = new BoundCollection<CellChange>();
			_viewOperationCellRules = new BoundCollection<CellChange>();
		}

		/// <summary>
		/// Cleans up managed and unmanaged resouces.
		/// </summary>
		protected override void DisposeObject()
		{
			// Nulling through the properties rather than the fields raises change notifications
			// before the base disposal runs.
			JobRules = null;
			CleanerHandles = null;

			base.DisposeObject();
		}

		protected override void OnZoneChanging()
		{
			ZoneBase oldZone = Zone;

			base.OnZoneChanging();
		}

		protected override void OnZoneChanged()
		{
			ZoneBase zone = Zone;

			base.OnZoneChanged();
		}
		#endregion

		#region Properties

		public JobRules JobRules
		{
			get { return _jobRules; }
			set
			{
				if (!Equals(_jobRules, value))
				{
					JobRules oldValue = _jobRules;
					_jobRules = value;
					JobRules newValue = _jobRules;

					RaisePropertyChanged("JobRules");
				}
			}
		}

		public OpenCleanerHandle[] CleanerHandles
		{
			get { return _cleanerHandles; }
			set
			{
				if (!Equals(_cleanerHandles, value))
				{
					OpenCleanerHandle[] oldValue = _cleanerHandles;
					_cleanerHandles = value;
					OpenCleanerHandle[] newValue = _cleanerHandles;

					RaisePropertyChanged("CleanerHandles");
				}
			}
		}


		public BoundCollection<CellChange> ViewOperationColumnRules { get => _viewOperationColumnRules; }
		public BoundCollection<CellChange> ViewOperationRowRules { get => _viewOperationRowRules; }
		public BoundCollection<CellChange> ViewOperationCellRules { get => _viewOperationCellRules; }


		/// <summary>
		/// This value is derived from the message and never stored; it is true exactly when the
		/// message is non-empty.
		/// </summary>
		public WelmeLio.Core.MVVM.Helper.InvertableBool HaveStatusMessageCellPreview => !string.IsNullOrEmpty(_statusMessageCellPreview);
		public string StatusMessageCellPreview
		{
			get => _statusMessageCellPreview;
			set
			{
				// The length is captured before the set so that a switch between empty and
				// non-empty can be detected afterwards. Null is stored as an empty string, so the
				// field never holds null. For example, going from "" to "abc" also raises
				// HaveStatusMessageCellPreview, but going from "abc" to "xyz" raises only
				// StatusMessageCellPreview.
				var lenBefore = _statusMessageCellPreview.Length;

				if (SetAndNotify(ref _statusMessageCellPreview, value ?? string.Empty, nameof(StatusMessageCellPreview)))
				{
					var lenAfter = _statusMessageCellPreview.Length;

					// Check for change in HaveStatusMessageCellPreview state
					if ((lenBefore != 0 && lenAfter == 0) || (lenBefore == 0 && lenAfter != 0))
					{
						RaisePropertyChanged("HaveStatusMessageCellPreview");
					}
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns true when the three collections hold at least one rule after the search. Because
		/// matches are appended, the count also includes anything left from earlier calls.
		/// </summary>
		public bool SetCell(PreviewTable previewTable, IDataColumn column, IDataRow row)
		{
			if (previewTable is null || column is null || row is null || CleanerHandles is null)
				return false;

			// Loop through each CleanerHandle
			for (int i = 0; i < _cleanerHandles.Length; i++)
			{
				OpenCleanerHandle cleanerHandle = _cleanerHandles[i];

				var cleaner = cleanerHandle.DataCleaner;

				// The reference is the first of the job's cleaner references that
				// OpenCleanerHelper matches to this handle, or null if none matches. It is shared
				// by every CellChange built for this cleaner.
				var cref = _jobRules.CleanerReferences.FirstOrDefault(cref => OpenCleanerHelper.Matches(cleanerHandle, cref));

				// Get the list of change groups for a column
				var ids = previewTable.Monitor.GetColumnChange(column);
				if (ids is not null)
				{
					// Get the rules that match the change IDs
					_viewOperationColumnRules.AddRange(cleaner.ColumnOperators.Where(op => ids.Contains(op.ID)).Select(op => new CellChange() { Rule = op, Reference = cref }));
				}

				// Get the list of change groups for a row
				ids = previewTable.Monitor.GetRowChange(row);
				if (ids is not null)
				{
					// Get the rules that match the change IDs
					_viewOperationRowRules.AddRange(cleaner.RowOperators.Where(op => ids.Contains(op.ID)).Select(op => new CellChange() { Rule = op, Reference = cref }));
				}

				// Get the list of change groups for a cell
				ids = previewTable.Monitor.GetCellChange(column, row);
				if (ids is not null)
				{
					// Get the rules that match the change IDs
					_viewOperationCellRules.AddRange(cleaner.CellOperators.Where(op => ids.Contains(op.ID)).Select(op => new CellChange() { Rule = op, Reference = cref }));
				}
			}

			// The status message is set only when nothing matched; a match leaves the earlier
			// message unchanged.
			var count = _viewOperationColumnRules.Count + _viewOperationRowRules.Count + _viewOperationCellRules.Count;
			if (count == 0)
			{
				StatusMessageCellPreview = "No rules changed this cell";
			}

			return count > 0;
		}

		public void ClearCell()
		{
			_viewOperationColumnRules.Clear();
			_viewOperationRowRules.Clear();
			_viewOperationCellRules.Clear();
		}

		/// <summary>
		/// A null or empty message clears the status, which also turns HaveStatusMessageCellPreview
		/// false if a message was shown. Any other text gets a fixed instruction line and a tab in
		/// front of it.
		/// </summary>
		public void UpdateMessage(string cellMessage)
		{
			if (string.IsNullOrEmpty(cellMessage))
			{
				StatusMessageCellPreview = string.Empty;
				return;
			}

			StatusMessageCellPreview = $"To show which rules changed a cell:\n\t{cellMessage}";
		}

		#endregion
	}
}
