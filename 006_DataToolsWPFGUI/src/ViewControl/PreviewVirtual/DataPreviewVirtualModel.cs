/*
 * View model behind the virtual data preview. It holds a grid model whose data source is the
 * ViewVirtual being shown, a text document for the source page, the current cell, the grid font, a
 * status message and the active page. Setters go through SetAndNotify, so bindings refresh only
 * when a value actually changes.
 */
using DataTools.Engine.MultiView;
using DataTools.Engine.MultiView.Tables;
using DataTools.WPFGUI.ViewControl.PreviewVirtual.Model;
using ICSharpCode.AvalonEdit.Document;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.FontManagment.Model;

namespace DataTools.WPFGUI.ViewControl.PreviewVirtual
{
	public class DataPreviewVirtualModel
		: BaseViewModel
	{
		private enum PageID
		{
			Table = 0,
			Source = 1,
		}

		private PageID _pageIndex = 0;

		private readonly PreviewGridModel _sourceGridModel = new PreviewGridModel();
		private readonly TextDocument _sourceDocument = new TextDocument();
		private CellSelection _cellLocation = new CellSelection();

		private FontInfo _gridMainFontInfo = new FontInfo("Calibri");

		private string _statusMessageSource = string.Empty;

		public DataPreviewVirtualModel()
			: base()
		{
		}

		protected override void DisposeObject()
		{
			// Clearing Source detaches the grid model from its view before base disposal runs.
			Source = null;
			
			base.DisposeObject();
		}

		/// <summary>
		/// The integer is cast to PageID without a range check, so a value other than 0 or 1 is
		/// stored unchanged.
		/// </summary>
		public int PageIndex { get => (int)_pageIndex; set => PageName = (PageID)value; }
		private PageID PageName { get => _pageIndex; set => SetAndNotify(ref _pageIndex, value, nameof(PageName)); }

		public ViewVirtual Source
		{
			get => _sourceGridModel.DataSource;
			set
			{
				// Assigning the view that is already set does nothing.
				if (!Equals(_sourceGridModel.DataSource, value))
				{
					_ = _sourceGridModel.DataSource;
					_sourceGridModel.DataSource = value;
					_ = _sourceGridModel.DataSource;
				}
			}
		}

		public PreviewGridModel SourceGridModel => _sourceGridModel;

		public TextDocument SourceDocument => _sourceDocument;

		public CellSelection CellCurrent { get => _cellLocation; set => SetAndNotify(ref _cellLocation, value, nameof(CellCurrent)); }

		public FontInfo GridFontInfo { get => _gridMainFontInfo; set => SetAndNotify(ref _gridMainFontInfo, value, nameof(GridFontInfo)); }

		/// <summary>
		/// This is computed, so it has no notification of its own and depends on the
		/// StatusMessageSource setter.
		/// </summary>
		public InvertableBool HaveStatusMessageSource => (InvertableBool)(!string.IsNullOrEmpty(_statusMessageSource));
		public string StatusMessageSource
		{
			get => _statusMessageSource;
			set
			{
				// Null is turned into an empty string, so HaveStatusMessageSource reads false for
				// both null and "".
				value = value ?? string.Empty;
				if (SetAndNotify(ref _statusMessageSource, value, nameof(StatusMessageSource)))
				{
					// This runs only when the message actually changed, so an unchanged message
					// does not re-raise the flag.
					RaisePropertyChanged(nameof(HaveStatusMessageSource));
				}
			}
		}
	}
}
